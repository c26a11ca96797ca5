/*
 * Draws straight guide lines over a bitmap: it copies the source into a DrawingVisual, optionally
 * adds plus lines (a vertical and a horizontal line through the centre) and cross lines (four
 * diagonals toward the corners), then renders the visual into a new bitmap of the source's pixel
 * size. Both line sets take their colour, opacity, width and margins from the LinesWatermarkModel
 * held in the base Model. Any exception is reported in a message box, and the untouched source is
 * returned instead.
 */
using iWatermarkProWinApp.Models;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace iWatermarkProWinApp
{
    public class LinesWatermark : Watermark
    {
        /// <summary>
        /// Reads Model through "as", so this is null when Model holds any other model type, and
        /// every later member access on it throws.
        /// </summary>
        private LinesWatermarkModel _model { get => Model as LinesWatermarkModel; }

        public LinesWatermark(LinesWatermarkModel model) => Model = model;

        public override BitmapSource DrawWatermark(BitmapSource sourceImage)
        {
            try
            {
                SourceImage = sourceImage;

                OffsetX = _model.OffsetXLocation;
                OffsetY = _model.OffsetYLocation;

                DrawingVisual drawingVisual = new DrawingVisual();

                using (DrawingContext drawingContext = drawingVisual.RenderOpen())
                {
                    // The source is drawn first at its device-independent size, so the lines that
                    // follow are painted on top of it.
                    drawingContext.DrawImage(sourceImage, new Rect(0, 0, sourceImage.Width, sourceImage.Height));

                    // The two sets are independent. With both flags on, the plus lines are drawn
                    // first and the cross lines paint over them where they meet. With neither flag
                    // on, the output is a re-rendered copy of the source.
                    if (_model.IsPlusLines)
                        DrawPlusLines(sourceImage, drawingContext);

                    if (_model.IsCrossLines)
                        DrawCrossLines(sourceImage, drawingContext);

                    // The context has to be closed before Render. The using block would only
                    // dispose it after the bitmap had already been rendered from a visual whose
                    // content was not yet committed.
                    drawingContext.Close();

                    // Rendered at the source's pixel size and DPI, so the device-independent
                    // drawing above covers every pixel and a source at any DPI keeps its size.
                    RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap(sourceImage.PixelWidth, sourceImage.PixelHeight, sourceImage.DpiX, sourceImage.DpiY, PixelFormats.Pbgra32);
                    renderTargetBitmap.Render(drawingVisual);

                    // Runs a forced collection on every call, once per rendered image.
                    GC.Collect(3, GCCollectionMode.Forced);

                    return renderTargetBitmap;
                }
            }
            catch (Exception ex)
            {
                // Any failure lands here, including a BackgroundColor that is not a
                // SolidColorBrush. The caller then receives the source bitmap itself, so the
                // result looks like an image with no lines rather than an error.
                MessageBox.Show($"{MainWindow.main.gResx.GetString("ExceptionOccured", System.Threading.Thread.CurrentThread.CurrentCulture)} {ex.Message}", globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);

                return sourceImage;
            }
        }

        // Draws Plus Lines
        private void DrawPlusLines(BitmapSource bitmapSource, DrawingContext drawingContext)
        {
            // Each margin is half of a percentage of its own axis. With XLineMargin 10 on a
            // 1000-wide image, xMargin = 10 × 1000 / 200 = 50, which leaves a 100-unit gap (10% of
            // the width) around the centre.
            var xMargin = (_model.XLineMargin * bitmapSource.Width) / 200;
            var yMargin = (_model.YLineMargin * bitmapSource.Height) / 200;

            double borderMargin;

            // The border inset is taken from the shorter side, so all four outer ends sit equally
            // far from the edges. On 1000 × 800 with BorderMargin 10, borderMargin = 10 × 800 /
            // 200 = 40.
            if (bitmapSource.Width < bitmapSource.Height)
                borderMargin = (_model.BorderMargin * bitmapSource.Width) / 200;
            else
                borderMargin = (_model.BorderMargin * bitmapSource.Height) / 200;

            // The colour is the model's BackgroundColor passed through ApplyOpacity with Opacity.
            // Round caps extend each line by half of LineWidth past its end points, into the
            // border and the centre gap.
            Pen pen = new Pen(new SolidColorBrush(((SolidColorBrush)_model.BackgroundColor).Color.ApplyOpacity(_model.Opacity)), _model.LineWidth);
            pen.StartLineCap = PenLineCap.Round;
            pen.EndLineCap = PenLineCap.Round;

            // Traced on 1000 × 800 with all three margins at 10, the vertical arms run (500,
            // 40)–(500, 360) and (500, 440)–(500, 760).
            var topPoint = new Point(bitmapSource.Width / 2, 0 + borderMargin);
            var topBottomPoint = new Point(bitmapSource.Width / 2, (bitmapSource.Height / 2) - yMargin);
            drawingContext.DrawLine(pen, topPoint, topBottomPoint);

            var bottomTopPoint = new Point(bitmapSource.Width / 2, (bitmapSource.Height / 2) + yMargin);
            var bottomPoint = new Point(bitmapSource.Width / 2, bitmapSource.Height - borderMargin);
            drawingContext.DrawLine(pen, bottomTopPoint, bottomPoint);

            var leftPoint = new Point(0 + borderMargin, bitmapSource.Height / 2);
            // The horizontal arms run (40, 400)–(450, 400) and (550, 400)–(960, 400). An
            // XLineMargin of 100 would put the inner ends on the image edges.
            var leftRightPoint = new Point((bitmapSource.Width / 2) - xMargin, bitmapSource.Height / 2);
            drawingContext.DrawLine(pen, leftPoint, leftRightPoint);

            var rightLeftPoint = new Point((bitmapSource.Width / 2) + xMargin, bitmapSource.Height / 2);
            var rightPoint = new Point(bitmapSource.Width - borderMargin, bitmapSource.Height / 2);
            drawingContext.DrawLine(pen, rightLeftPoint, rightPoint);
        }

        // Draws cross Lines
        private void DrawCrossLines(BitmapSource bitmapSource, DrawingContext drawingContext)
        {
            // Uses the same margin formulas as DrawPlusLines. The inner ends sit on the corners of
            // a centred box measuring 2·xMargin by 2·yMargin.
            var xMargin = (_model.XLineMargin * bitmapSource.Width) / 200;
            var yMargin = (_model.YLineMargin * bitmapSource.Height) / 200;
            var borderMargin = bitmapSource.Width < bitmapSource.Height ? (_model.BorderMargin * bitmapSource.Width) / 200 : (_model.BorderMargin * bitmapSource.Height) / 200;

            Pen pen = new Pen(new SolidColorBrush(((SolidColorBrush)_model.BackgroundColor).Color.ApplyOpacity(_model.Opacity)), _model.LineWidth);
            pen.StartLineCap = PenLineCap.Round;
            pen.EndLineCap = PenLineCap.Round;

            // Each segment joins an inset image corner to the nearest inner box corner. On 1000 ×
            // 800 with all margins at 10, that gives (40, 40)–(450, 360), (550, 440)–(960, 760),
            // (960, 40)–(550, 360) and (450, 440)–(40, 760).
            var topLeftPoint = new Point(0 + borderMargin, 0 + borderMargin);
            var topLeftInnerPoint = new Point((bitmapSource.Width / 2) - xMargin, (bitmapSource.Height / 2) - yMargin);
            drawingContext.DrawLine(pen, topLeftPoint, topLeftInnerPoint);

            var bottomRightInnerPoint = new Point((bitmapSource.Width / 2) + xMargin, (bitmapSource.Height / 2) + yMargin);
            var bottomRightPoint = new Point(bitmapSource.Width - borderMargin, bitmapSource.Height - borderMargin);
            drawingContext.DrawLine(pen, bottomRightInnerPoint, bottomRightPoint);

            var topRightPoint = new Point(bitmapSource.Width - borderMargin, 0 + borderMargin);
            var topRightInnerPoint = new Point((bitmapSource.Width / 2) + xMargin, (bitmapSource.Height / 2) - yMargin);
            drawingContext.DrawLine(pen, topRightPoint, topRightInnerPoint);

            var bottomLeftInnerPoint = new Point((bitmapSource.Width / 2) - xMargin, (bitmapSource.Height / 2) + yMargin);
            var bottomLeftPoint = new Point(0 + borderMargin, bitmapSource.Height - borderMargin);
            drawingContext.DrawLine(pen, bottomLeftInnerPoint, bottomLeftPoint);
        }



    }
}
