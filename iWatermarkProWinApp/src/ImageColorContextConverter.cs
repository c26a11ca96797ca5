/*
 * Reads color information from images in two ways: one helper opens a file read-only through WPF,
 * decodes it as a bitmap frame and returns the frame's first embedded color context, or null when
 * there is none or reading fails. A second helper folds an ImageMagick color space into an
 * ImageColorSpace value, and a third returns a Magick image's format as it is. The helpers share
 * no state, and Dispose does nothing.
 */
using ImageMagick;
using iWatermarkProWinApp.Properties;
using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace iWatermarkProWinApp
{
    class ImageColorContextConverter : IDisposable
    {
        static iWatermarkProWinApp.Properties.iWatermarkProWinApp PersistentProps
        {
            get
            {
                return iWatermarkProWinApp.Properties.iWatermarkProWinApp.Default;
            }
        }
        public void Dispose()
        {
        }
        private ColorContext GetImageColorContext(string sourceImagePath)
        {
            Stream imageStreamSource = null;
            try
            {
                // FileShare.Read lets other readers keep the file open while the frame decodes,
                // and the finally block closes the stream on every path, including the early
                // returns.
                imageStreamSource = new FileStream(sourceImagePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                //Create bitmap frame from stream of image source
                BitmapFrame bitmapFrame = BitmapFrame.Create(imageStreamSource);
                //If frame has color context, return the first one
                if (bitmapFrame.ColorContexts != null)
                {
                    // An empty ColorContexts collection throws at index 0; the catch logs that and
                    // the method falls through to return null.
                    return bitmapFrame.ColorContexts[0];
                }
                return null;
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error while get image color context. Detail:\n\t" + sourceImagePath + " ,Exception Details: " + ex.Message, globalDefines.pLogStatus.WRITE_WRITEFILE_LOG, true);
                LogManager.GetInstance().GoLogMessage(string.Format("\nStackTrace ---\n{0}", ex.StackTrace), globalDefines.pLogStatus.WRITE_WRITEFILE_LOG, true);
            }
            finally
            {
                //Dispose our stream-objects
                imageStreamSource?.Close();
            }
            return null;
        }
        private ImageColorSpace GetImageColorSpace(MagickImage mi)
        {
            if (mi.ColorSpace == ColorSpace.CMYK)
            {
                return ImageColorSpace.Cmyk;
            }
            else if (mi.ColorSpace == ColorSpace.Gray)
            {
                return ImageColorSpace.Grayscale;
            }
            else if (mi.ColorSpace == ColorSpace.Undefined)
            {
                // Undefined maps to Indexed, and every color space not named above, such as sRGB,
                // falls back to Rgb.
                return ImageColorSpace.Indexed;
            }
            else
            {
                return ImageColorSpace.Rgb;
            }
        }
        private MagickFormat GetImageFromat(MagickImage sourceImage)
        {
            return sourceImage.Format;
        }
    }
}
