using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace iWatermarkProWinApp
{
    public static class FontsHelper
    {
        /// <summary>
        /// Names of the font families installed on the system, in alphabetical order.
        /// </summary>
        public static IEnumerable<string> GetInstalledFonts()
        {
            return Fonts.SystemFontFamilies.Select(family => family.Source).OrderBy(name => name);
        }
    }
}
