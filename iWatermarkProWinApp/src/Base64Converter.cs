using System;
using System.IO;
using ImageMagick;

namespace iWatermarkProWinApp
{
    /// <summary>
    /// Images kept inside the .iwk4 file as base64 &lt;data&gt;: the watermark's own pictures
    /// (the "imbedded" array) and the sample preview.
    /// </summary>
    public static class Base64Converter
    {
        /// <summary>
        /// The file's bytes as they are.
        /// </summary>
        public static string ConvertFromImageToBase64(string imagePath)
        {
            return Convert.ToBase64String(File.ReadAllBytes(imagePath));
        }

        /// <summary>
        /// The image encoded in the given format.
        /// </summary>
        public static string ConvertFromImageToBase64(MagickImage image, MagickFormat format)
        {
            return image.ToBase64(format);
        }

        /// <summary>
        /// Writes the decoded bytes to the file; white space in the text (line breaks of plist
        /// data) is ignored.
        /// </summary>
        public static void SaveBase64StringToFile(string base64, string filePath)
        {
            File.WriteAllBytes(filePath, Convert.FromBase64String(base64));
        }
    }
}
