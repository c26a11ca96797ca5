using System.Globalization;
using System.Resources;

namespace iWatermarkProWinApp.Properties
{
    /// <summary>
    /// Typed access to Resources.resx, in the form the resource designer generates, with only the
    /// strings the code reads by property. All other keys are read by name through a
    /// ResourceManager of the same base name.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("iWatermarkProWinApp.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// Culture of the lookups below; null means the current UI culture.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        internal static string afterPurchase { get { return ResourceManager.GetString("afterPurchase", Culture); } }
        internal static string ISBNBarcodeFormatError { get { return ResourceManager.GetString("ISBNBarcodeFormatError", Culture); } }
        internal static string ReplaceWatermarkMessage { get { return ResourceManager.GetString("ReplaceWatermarkMessage", Culture); } }
        internal static string thanks { get { return ResourceManager.GetString("thanks", Culture); } }
        internal static string Unregistered { get { return ResourceManager.GetString("Unregistered", Culture); } }
        internal static string UnRegisterMessage { get { return ResourceManager.GetString("UnRegisterMessage", Culture); } }
        internal static string WatermarkDropletMessage { get { return ResourceManager.GetString("WatermarkDropletMessage", Culture); } }
    }
}
