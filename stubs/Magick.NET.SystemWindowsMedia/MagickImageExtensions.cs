// Stand-in for the ToBitmapSource extension of Magick.NET.SystemWindowsMedia: copies an image's
// pixels into a frozen WPF BitmapSource (Cmyk32 for CMYK images, else Bgra32), at the image's
// resolution in dots per inch (96 when the image has none).
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ImageMagick
{
    public static class MagickImageExtensions
    {
        public static BitmapSource ToBitmapSource(this IMagickImage<byte> image)
        {
            bool isCmyk = image.ColorSpace == ColorSpace.CMYK;
            PixelFormat format = isCmyk ? PixelFormats.Cmyk32 : PixelFormats.Bgra32;
            byte[] pixels;
            using (IUnsafePixelCollection<byte> collection = image.GetPixelsUnsafe())
            {
                pixels = collection.ToByteArray(isCmyk ? PixelMapping.CMYK : PixelMapping.BGRA);
            }

            Density density = image.Density.Units == DensityUnit.Undefined || image.Density.X <= 0 || image.Density.Y <= 0
                ? new Density(96)
                : image.Density.ChangeUnits(DensityUnit.PixelsPerInch);

            BitmapSource bitmap = BitmapSource.Create((int)image.Width, (int)image.Height, density.X, density.Y, format, null, pixels, (int)image.Width * 4);
            bitmap.Freeze();
            return bitmap;
        }
    }
}
