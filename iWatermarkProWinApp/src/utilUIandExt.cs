using System.IO;
using ImageMagick;

namespace iWatermarkProWinApp
{
    public static class utilUIandExt
    {
        /// <summary>
        /// The file's extension in lower case, with its dot: ".jpg".
        /// </summary>
        public static string GetExtension(string filePath)
        {
            return Path.GetExtension(filePath).ToLower();
        }

        /// <summary>
        /// The image format Magick.NET gives the file's extension.
        /// </summary>
        public static MagickFormat GetMagickImageFormat(string filePath)
        {
            return MagickFormatInfo.Create(filePath).Format;
        }
    }
}
