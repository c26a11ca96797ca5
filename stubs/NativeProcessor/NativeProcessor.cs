// Stand-in for the program's native image helper (a native library not in the tree), which
// MainWindowViewModel.nativeProcessor holds: it writes a copy of an image without its metadata,
// here through Magick.NET.
using ImageMagick;

namespace iWatermarkProWinApp.Utilities
{
    public class NativeProcessor
    {
        /// <summary>Magick.NET does the work, so the helper is always there.</summary>
        public bool bNativeLibAvailable { get; } = true;

        /// <summary>
        /// Writes sourcePath to destinationPath without its EXIF, IPTC and XMP data. A quality of 0
        /// keeps the source's JPEG quality; keepColorProfile keeps the ICC profile so the colours
        /// stay the same.
        /// </summary>
        public void StripAllExifViaNative(int quality, string sourcePath, bool keepColorProfile, string destinationPath)
        {
            using (MagickImage image = new MagickImage(sourcePath))
            {
                IColorProfile colorProfile = keepColorProfile ? image.GetColorProfile() : null;
                image.Strip();
                if (colorProfile != null)
                    image.SetProfile(colorProfile);
                if (quality > 0)
                    image.Quality = (uint)quality;
                image.Write(destinationPath);
            }
        }
    }
}
