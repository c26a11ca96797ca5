using System;
using System.Globalization;
using System.Windows.Media;

namespace iWatermarkProWinApp
{
    /// <summary>
    /// Colour helpers for the watermark renderers and the .iwk4 writer.
    /// </summary>
    public static class ColorExtensions
    {
        /// <summary>
        /// Scales the alpha by an opacity percentage, kept within 0 to 100: 50 on an opaque colour
        /// gives alpha 127.
        /// </summary>
        public static Color ApplyOpacity(this Color color, int opacityPercent)
        {
            int percent = Math.Max(0, Math.Min(100, opacityPercent));
            return Color.FromArgb((byte)(color.A * percent / 100), color.R, color.G, color.B);
        }

        /// <summary>
        /// The RGB complement, with the same alpha.
        /// </summary>
        public static Color Inverse(this Color color)
        {
            return Color.FromArgb(color.A, (byte)(255 - color.R), (byte)(255 - color.G), (byte)(255 - color.B));
        }

        /// <summary>
        /// "#AARRGGBB".
        /// </summary>
        public static string ToHexARGBString(this Color color)
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// The .iwk4 colour string IWKParser.GetColor reads back: a 5-character prefix, then red,
        /// green, blue and alpha as fractions of 1 with six decimals, each 8 characters after one
        /// separator (offsets 5, 14, 23 and 32).
        /// </summary>
        public static string ToIWK4String(this Color color)
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA {0:F6} {1:F6} {2:F6} {3:F6}",
                color.R / 255.0, color.G / 255.0, color.B / 255.0, color.A / 255.0);
        }

        public static System.Drawing.Color ToSystemDrawingColor(this Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }
    }
}
