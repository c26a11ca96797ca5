using System.IO;
using System.Windows.Media.Imaging;

namespace iWatermarkProWinApp
{
    public static class BitmapSourceExtensions
    {
        /// <summary>
        /// The image encoded as PNG (lossless, keeps the alpha), for Magick.NET or a BitmapImage
        /// to read back.
        /// </summary>
        public static byte[] ToByteArray(this BitmapSource bitmapSource)
        {
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
            using (MemoryStream stream = new MemoryStream())
            {
                encoder.Save(stream);
                return stream.ToArray();
            }
        }
    }
}
