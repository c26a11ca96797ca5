using System.Reflection;

namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// Product, version and copyright as the app's assembly attributes give them.
    /// </summary>
    public static class AssemblyData
    {
        private static readonly Assembly _assembly = typeof(AssemblyData).Assembly;

        public static string Product
        {
            // Null, not empty, when the assembly carries no such attribute.
            get { return _assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product; }
        }

        public static string Version
        {
            get { return _assembly.GetName().Version.ToString(); }
        }

        public static string Copyright
        {
            get { return _assembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright; }
        }
    }
}
