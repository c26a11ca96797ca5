// The root-namespace files call these extensions without importing BL; this one line lets every
// file of the app see them.
global using iWatermarkProWinApp.BL;

using System.IO;
using System.Linq;

namespace iWatermarkProWinApp.BL
{
    /// <summary>
    /// Checks on path strings, callable as extensions or statically.
    /// </summary>
    public static class StringExtensions
    {
        private static readonly string[] _orientationImageExtensions = new string[] { ".jpg", ".jpeg", ".jpe", ".tif", ".tiff", ".heic" };

        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        public static bool IsValidExistingFile(this string filePath)
        {
            return !filePath.IsNullOrWhiteSpace() && File.Exists(filePath);
        }

        public static bool IsDirectoryPath(this string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>
        /// True for the file types that carry an EXIF orientation the reader must apply.
        /// </summary>
        public static bool IsImageFileTypeSupportOrientation(this string filePath)
        {
            return _orientationImageExtensions.Contains(Path.GetExtension(filePath).ToLower());
        }
    }
}
