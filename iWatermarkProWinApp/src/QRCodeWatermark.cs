/*
 * Stamps a QR code built from the model's text onto a bitmap. GenerateQRCodeImage configures a
 * ThoughtWorks QRCodeEncoder from the model and encodes the text to a System.Drawing bitmap, which
 * ConvertBitmap copies into a WPF BitmapSource. DrawWatermark then draws the source and hands the
 * code image to the base GraphicsWatermark, either for tiling or for single placement. It renders
 * the result at the source's pixel size and DPI. Empty text skips all of this and returns the
 * source unchanged.
 */
using iWatermarkProWinApp.Models;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ThoughtWorks.QRCode.Codec;

namespace iWatermarkProWinApp
{
    public class QRCodeWatermark : GraphicsWatermark
    {
        /// <summary>
        /// This is null when Model is not a QRCodeWatermarkModel, in which case the text check
        /// below throws.
        /// </summary>
        private QRCodeWatermarkModel _model { get => Model as QRCodeWatermarkModel; }

        public QRCodeWatermark(QRCodeWatermarkModel model) => Model = model;

        public override BitmapSource DrawWatermark(BitmapSource sourceImage)
        {
            //If text empty then return sourceImage
            if (string.IsNullOrEmpty(_model.QRCodeText))
                return sourceImage;

            SourceImage = sourceImage;

            OffsetX = _model.OffsetXLocation;
            OffsetY = _model.OffsetYLocation;

            BitmapSource qrCodeImage = GenerateQRCodeImage();

            DrawingVisual drawingVisual = new DrawingVisual();

            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {
                // Perform drawing for repeat to cover
                if (_model.SelectedLocation == WatermarkLocation.Options.RepeatToCover)
                {
                    // Both branches draw the source first, so the code image lands on top of it.
                    drawingContext.DrawImage(sourceImage, new Rect(0, 0, sourceImage.Width, sourceImage.Height));
                    PerformGraphicsRepeatToCover(sourceImage, drawingContext, qrCodeImage);
                }
                else
                {
                    drawingContext.DrawImage(sourceImage, new Rect(0, 0, sourceImage.Width, sourceImage.Height));
                    DrawGraphics(drawingContext, qrCodeImage);
                }

                // The context has to be closed before Render so that the visual's content is
                // committed.
                drawingContext.Close();

                RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap(sourceImage.PixelWidth, sourceImage.PixelHeight, sourceImage.DpiX, sourceImage.DpiY, PixelFormats.Pbgra32);
                renderTargetBitmap.Render(drawingVisual);

                GC.Collect(3, GCCollectionMode.Forced);

                return renderTargetBitmap;
            }
        }

        // Generates the QR Code image
        BitmapSource GenerateQRCodeImage()
        {
            QRCodeEncoder qRCodeEncoder = new QRCodeEncoder();
            qRCodeEncoder.QRCodeEncodeMode = (QRCodeEncoder.ENCODE_MODE)Enum.Parse(typeof(QRCodeEncoder.ENCODE_MODE), "BYTE");
            // Scale 4 gives each module 4 pixels. Version 7 fixes the symbol at 45 × 45 modules,
            // so the module grid spans 45 × 4 = 180 pixels per side. The text must fit that
            // version's capacity at the chosen correction level.
            qRCodeEncoder.QRCodeScale = 4;
            // Only the background colour comes from the model, with Opacity applied through
            // ApplyOpacity. The dark modules keep the encoder's own setting.
            qRCodeEncoder.QRCodeBackgroundColor = ((SolidColorBrush)_model.BackgroundColor).Color.ApplyOpacity(_model.Opacity).ToSystemDrawingColor();
            qRCodeEncoder.QRCodeVersion = 7;

            // Model options map to encoder levels by name. Any other value leaves whatever level
            // the encoder already has.
            switch (_model.SelectedErrorCorrection)
            {
                case QRCodeErrorCorrection.Options.L:
                    qRCodeEncoder.QRCodeErrorCorrect = (QRCodeEncoder.ERROR_CORRECTION)Enum.Parse(typeof(QRCodeEncoder.ERROR_CORRECTION), "L");
                    break;
                case QRCodeErrorCorrection.Options.M:
                    qRCodeEncoder.QRCodeErrorCorrect = (QRCodeEncoder.ERROR_CORRECTION)Enum.Parse(typeof(QRCodeEncoder.ERROR_CORRECTION), "M");
                    break;
                case QRCodeErrorCorrection.Options.Q:
                    qRCodeEncoder.QRCodeErrorCorrect = (QRCodeEncoder.ERROR_CORRECTION)Enum.Parse(typeof(QRCodeEncoder.ERROR_CORRECTION), "Q");
                    break;
                case QRCodeErrorCorrection.Options.H:
                    qRCodeEncoder.QRCodeErrorCorrect = (QRCodeEncoder.ERROR_CORRECTION)Enum.Parse(typeof(QRCodeEncoder.ERROR_CORRECTION), "H");
                    break;
                default:
                    break;
            }

            // The encoder's bitmap is disposed as soon as it has been converted.
            using (System.Drawing.Bitmap qrCodeBitmap = qRCodeEncoder.Encode(_model.QRCodeText))
            {
                return ConvertBitmap(qrCodeBitmap);
            }
        }

        private BitmapSource ConvertBitmap(System.Drawing.Bitmap qrCodeBitmap)
        {
            // Any failure while locking or copying returns null, and GenerateQRCodeImage passes
            // that straight back to DrawWatermark.
            try
            {
                // The bitmap is locked in its own pixel format, so nothing is converted while
                // reading. The 96 DPI used below makes its WPF size equal its pixel size.
                var bitmapData = qrCodeBitmap.LockBits(
                        new System.Drawing.Rectangle(0, 0, qrCodeBitmap.Width, qrCodeBitmap.Height),
                        ImageLockMode.ReadOnly, qrCodeBitmap.PixelFormat);

                // The encoder's bitmap is 32 bits per pixel with straight (not premultiplied)
                // alpha, so the buffer is read as Bgra32.
                var bitmapSource = BitmapSource.Create(
                    bitmapData.Width, bitmapData.Height,
                    96, 96,
                    PixelFormats.Bgra32, null,
                    bitmapData.Scan0, bitmapData.Stride * bitmapData.Height, bitmapData.Stride);

                // BitmapSource.Create has already copied Stride × Height bytes out of the locked
                // buffer (720 × 180 for 180-pixel rows at 4 bytes per pixel). The new source
                // therefore stays valid after unlocking and after the caller disposes the bitmap.
                qrCodeBitmap.UnlockBits(bitmapData);

                return bitmapSource;
            }
            catch
            {
                return null;
            }
        }
    }
}
