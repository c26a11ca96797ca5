using iWatermarkProWinApp.Models;

namespace iWatermarkProWinApp.ViewModels
{
    public class AboutViewModel
    {
        #region :: Public Property ::
        /// <summary>
        /// Return application defined name
        /// </summary>
        public string ApplicationName
        {
            get
            {
                // Each getter reads AssemblyData on every access. The class has no base type, so
                // it raises no change notifications and bindings read each value once.
                return AssemblyData.Product;
            }
        }
        /// <summary>
        /// Return application version 
        /// </summary>
        public string ApplicationVersion
        {
            get
            {
                return AssemblyData.Version;
            }
        }

        /// <summary>
        /// return application copyright
        /// </summary>
        public string ApplicationCopyright
        {
            get
            {
                return AssemblyData.Copyright;
            }
        }
        #endregion ..
    }
}
