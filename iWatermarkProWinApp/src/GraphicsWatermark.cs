/*
 * Stamps a picture onto an image, either once at a computed position or tiled over the whole
 * image. The picture can be scaled relative to the image, framed by padding and a border, rotated,
 * flipped and have its white turned transparent. DrawWatermark paints the source, then calls
 * DrawGraphics once or hands off to PerformGraphicsRepeatToCover. That method sets OffsetX and
 * OffsetY for each tile and calls DrawGraphics again. DrawGraphics gets its factor from
 * GetScaleFactor, stores the framed size in WatermarkWidth and WatermarkHeight, and gets Location
 * from the inherited WatermarkImageLocation. These inherited properties are the state that all the
 * methods share.
 */
namespace iWatermarkProWinApp {
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using ImageMagick;

    using iWatermarkProWinApp.Models;
    using System.Threading;

    public class GraphicsWatermark : Watermark
    {
        #region Fields

        /// <summary>
        /// A null result, when Model holds another type, makes DrawWatermark throw into its catch.
        /// </summary>
        private GraphicsWatermarkModel _model => Model as GraphicsWatermarkModel;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// For subclasses; it leaves Model unset.
        /// </summary>
        protected GraphicsWatermark() : base() { }

        public GraphicsWatermark(GraphicsWatermarkModel model) {
            Model = model;
        }



        #endregion Constructor

        #region Methods

        /// <summary>
        /// Returns the source unchanged when there is no picture or when rendering throws;
        /// otherwise returns a new Pbgra32 bitmap at the source's pixel size and DPI.
        /// </summary>
        public override BitmapSource DrawWatermark(BitmapSource sourceImage) {
            if (_model.WatermarkImage == null) {
                return sourceImage;
            }

            SourceImage = sourceImage; // sets size to source image container               
            OffsetX = _model.OffsetXLocation;
            OffsetY = _model.OffsetYLocation;

            try {
                DrawingVisual drawingVisual = new DrawingVisual();
                using (DrawingContext drawingContext = drawingVisual.RenderOpen()) {
                    OffsetX = _model.OffsetXLocation;
                    OffsetY = _model.OffsetYLocation;
                    // In RepeatToCover mode the picture is tiled across the image; every other
                    // location draws a single copy.
                    if (_model.SelectedLocation == WatermarkLocation.Options.RepeatToCover) {
                        drawingContext.DrawImage(sourceImage, new Rect(0, 0, sourceImage.Width, sourceImage.Height));
                        PerformGraphicsRepeatToCover(sourceImage, drawingContext, _model.WatermarkImage);
                    }
                    else {
                        drawingContext.DrawImage(sourceImage, new Rect(0, 0, sourceImage.Width, sourceImage.Height));
                        DrawGraphics(drawingContext, _model.WatermarkImage);
                    }
                    drawingContext.Close();
                    var target = new RenderTargetBitmap(sourceImage.PixelWidth, sourceImage.PixelHeight, sourceImage.DpiX, sourceImage.DpiY, PixelFormats.Pbgra32);
                    target.Render(drawingVisual);
                    GC.Collect(3, GCCollectionMode.Forced);
                    return target;
                }
            }
            catch (Exception ex) {
                // The error is shown in a message box with the app title, and the untouched source
                // goes back to the caller.
                System.Windows.MessageBox.Show(string.Format(MainWindow.main.gResx.GetString("ExceptionOccured", Thread.CurrentThread.CurrentCulture) + " {0}", ex.Message), globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return sourceImage;
            }
        }

        protected void DrawGraphics(DrawingContext dc, BitmapSource watermarkImage) {
            try {
                // Factor is worked out once from the unscaled logo, so padding and border scale
                // with the same factor as the logo.
                double resizefactor = GetScaleFactor(watermarkImage);
                // With any scaling other than Actual, a ScaleSize below 1 draws nothing at all.
                if (_model.SelectedScaling != WatermarkScaling.Options.Actual) {
                    if (_model.ScaleSize < 1)  // if scaling is selected but the scale size is below 1 then return.
                    {
                        return;
                    }
                    // Example: source width 2000, logo 400 wide, Padding 20, Border 5. The factor
                    // is 2000 / 450 ≈ 4.444, and ScaleSize 50 makes it 2.222, so the logo becomes
                    // 888 wide after int truncation.
                    watermarkImage = ResizeImage(watermarkImage, (int)(resizefactor * watermarkImage.Width), (int)(resizefactor * watermarkImage.Height));
                }

                double framedHeight = watermarkImage.Height;
                double framedWidth = watermarkImage.Width;
                double padding = _model.Padding;
                double borderthickness = _model.BorderThickness;
                double borderrectangleoffset = 0.0; // offset b/w content and outer rectabgle
                double borderrectanglethickness = 0.0; // border thickness of outer rectangle   
                // With scaling, padding and border grow by the logo's factor: in the example,
                // Math.Round(20 * 2.222) = 44 and Math.Round(5 * 2.222) = 11. This gives a frame
                // 888 + 88 + 22 = 998 wide, about half the image.
                if (_model.SelectedScaling != WatermarkScaling.Options.Actual) {
                    borderrectangleoffset = Math.Round(padding * resizefactor);
                    borderrectanglethickness = Math.Round(borderthickness * resizefactor);
                }
                else {
                    borderrectangleoffset = _model.Padding;
                    borderrectanglethickness = _model.BorderThickness;
                }
                // In pixel mode the frame is the logo plus two paddings and two borders.
                if (_model.IsPixelMode) {
                    framedHeight = framedHeight + ((borderrectangleoffset) * 2) + ((borderrectanglethickness) * 2);
                    framedWidth = framedWidth + ((borderrectangleoffset) * 2) + ((borderrectanglethickness) * 2);
                }
                else {
                    if (_model.SelectedScaling == WatermarkScaling.Options.Actual) {
                        // In percent mode with Actual scaling, padding is a share of the logo's
                        // shorter side: a 300x200 logo with Padding 10 gets 20 per side. The
                        // border stays in pixels.
                        borderrectangleoffset = Math.Min(framedHeight, framedWidth) * borderrectangleoffset / 100;
                    }
                    framedHeight = framedHeight + ((borderrectangleoffset) * 2) + ((borderrectanglethickness) * 2);
                    framedWidth = framedWidth + ((borderrectangleoffset) * 2) + ((borderrectanglethickness) * 2);
                }

                // A minimum of 1 keeps the framed size positive for the location calculation and
                // the tile step.
                WatermarkWidth = Math.Max(1, framedWidth);
                WatermarkHeight = Math.Max(1, framedHeight);
                // Location is set from the framed size and the current OffsetX and OffsetY, so in
                // tiling mode each tile lands at its own offset.
                WatermarkImageLocation();
                Brush borderBrush = new SolidColorBrush(((SolidColorBrush)_model.BorderColor).Color.ApplyOpacity(_model.Opacity));
                Brush backgroundBrush = new SolidColorBrush(((SolidColorBrush)_model.BackgroundColor).Color.ApplyOpacity(_model.Opacity));
                Pen borderPen = new Pen(borderBrush, 0); //for draw rectangle
                Pen backgroundPen = new Pen(backgroundBrush, 0);//for draw rectangle
                double halfWatermarkWidth = watermarkImage.Width / 2.0;
                double halfWatermarkHeight = watermarkImage.Height / 2.0;
                // The angle is negated, so a positive Rotation turns the picture counter-clockwise
                // on screen. It pivots on the logo's centre inside the frame, and the transform is
                // popped below under the same condition.
                if (_model.Rotation != 0) {
                    dc.PushTransform(new RotateTransform(_model.Rotation * -1, Location.X + halfWatermarkWidth + borderrectangleoffset + borderrectanglethickness, Location.Y + halfWatermarkHeight + borderrectangleoffset + borderrectanglethickness));
                }
                // The border is an outer rounded rectangle in the border colour, with the
                // background rectangle inset by the border thickness on top of it. The logo then
                // covers the middle, so the border shows as a ring.
                if (borderrectanglethickness > 0) {
                    dc.DrawRoundedRectangle(borderBrush, borderPen, new System.Windows.Rect(Location.X, Location.Y, watermarkImage.Width + ((borderrectangleoffset) * 2) + ((borderrectanglethickness) * 2), watermarkImage.Height + ((borderrectangleoffset) * 2) + ((borderrectanglethickness) * 2)), _model.BorderCornerRadius, _model.BorderCornerRadius);
                    dc.DrawRoundedRectangle(backgroundBrush, backgroundPen, new System.Windows.Rect(Location.X + borderrectanglethickness, Location.Y + borderrectanglethickness, watermarkImage.Width + ((borderrectangleoffset) * 2), watermarkImage.Height + ((borderrectangleoffset) * 2)), _model.BorderCornerRadius, _model.BorderCornerRadius);
                }
                else {
                    // Without a border, the background is drawn only when there is padding; with
                    // neither, no frame is drawn.
                    if (borderrectangleoffset > 0) {
                        dc.DrawRoundedRectangle(backgroundBrush, backgroundPen, new System.Windows.Rect(Location.X + borderrectanglethickness, Location.Y + borderrectanglethickness, watermarkImage.Width + ((borderrectangleoffset) * 2), watermarkImage.Height + ((borderrectangleoffset) * 2)), _model.BorderCornerRadius, _model.BorderCornerRadius);
                    }
                }
                if (_model.IsMakeWhiteTransparent) {
                    watermarkImage = MakeWhiteTransparent(watermarkImage);
                }

                double UpdatedOpacity = _model.Opacity;
                // Opacity is a percentage, turned into the brush's 0 to 1 range.
                var brush = new ImageBrush(watermarkImage) {
                    Opacity = (UpdatedOpacity / 100) //actual watermark image
                };
                if (_model.IsFlipHorizontaly) {
                    // Mirrors the picture around the brush centre, so it stays in place inside its
                    // rectangle.
                    brush.RelativeTransform = new ScaleTransform(-1, 1, 0.5, 0.5);
                }
                // Set after the horizontal flip and replaces it, keeping that flip when both
                // flips are chosen.
                if (_model.IsFlipVertically) {
                    brush.RelativeTransform = new ScaleTransform(_model.IsFlipHorizontaly ? -1 : 1, -1, 0.5, 0.5);
                }
                // Filling a rounded rectangle with the image brush clips the logo's corners with
                // the same radius. The rectangle is inset by the padding plus the border.
                dc.DrawRoundedRectangle(brush, null, new Rect(Location.X + borderrectangleoffset + borderrectanglethickness, Location.Y + borderrectangleoffset + borderrectanglethickness, watermarkImage.Width, watermarkImage.Height), _model.BorderCornerRadius, _model.BorderCornerRadius);
                if (_model.Rotation != 0) {
                    dc.Pop();
                }
            }
            catch (Exception ex) {
                System.Windows.MessageBox.Show(string.Format(MainWindow.main.gResx.GetString("ExceptionOccured", Thread.CurrentThread.CurrentCulture) + " {0}", ex.Message), globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Horizontal scaling fits the framed logo width to the image width, and Vertical fits it
        /// to the image height. The result is then multiplied by ScaleSize percent. The padding and
        /// border used here are the raw model values, before any scaling. On error it shows a
        /// message and returns 1.
        /// </summary>
        protected double GetScaleFactor(BitmapSource bitmapSource) {
            // Calculate Scale        
            try {
                double ScaleFactor = 0.0;
                switch (_model.SelectedScaling) {
                    case iWatermarkProWinApp.Models.WatermarkScaling.Options.Horizontal:
                        double widthwithpadding = _model.Padding * 2 + _model.BorderThickness * 2;
                        ScaleFactor = ((SourceImage.Width) / (bitmapSource.Width + widthwithpadding));
                        break;
                    case iWatermarkProWinApp.Models.WatermarkScaling.Options.Vertical:
                        double heightwithpadding = _model.Padding * 2 + _model.BorderThickness * 2;
                        ScaleFactor = (SourceImage.Height / (bitmapSource.Height + heightwithpadding));
                        break;
                }
                // With scaling Actual the factor stays 0, so callers only use it when scaling is
                // selected.
                return ((ScaleFactor) * _model.ScaleSize) / 100.0;
            }
            catch (Exception ex) {
                System.Windows.MessageBox.Show(MainWindow.main.gResx.GetString("Error", Thread.CurrentThread.CurrentCulture), ex.Message);
                return 1;
            }
        }

        protected BitmapSource ResizeImage(BitmapSource image, int width, int height) {
            // Passes the target width and height with 96 DPI to the shared aspect-ratio resize
            // helper.
            return utilFileIOAndImage.ResizeImageBasedOnAspectRatio(image, new System.Windows.Size(width, height), 96, 96);
        }
        protected void PerformGraphicsRepeatToCover(BitmapSource sourceImage, DrawingContext drawingContext, BitmapSource watermarkImage) {
            try {
                // Offsets are cleared so that each tile's position comes only from the loop
                // counters.
                OffsetX = 0;
                OffsetY = 0;
                // First of all draw the watermark at top left corner and without offset - If users assigned the offset to watermark then it will not cover the complete image for repeat to cover.
                for (int i = 0; i <= sourceImage.Height + WatermarkHeight; i += Math.Max(1, (int)(WatermarkHeight + _model.TileToCoverGap))) {
                    // Rows step by the tile height plus the gap, and columns by the tile width
                    // plus the gap. Both loops run one tile past the image edge so that partial
                    // tiles reach the border. Example: a 2000-wide image with a 998-wide tile and
                    // gap 20 gives columns at 0, 1018 and 2036. Math.Max(1, ...) makes sure each
                    // loop advances.
                    for (int j = 0; j <= sourceImage.Width + WatermarkWidth; j += Math.Max(1, (int)(WatermarkWidth + _model.TileToCoverGap))) {
                        OffsetX = j;
                        OffsetY = i;
                        DrawGraphics(drawingContext, watermarkImage);
                    }
                }
            }
            catch {

                ///ignore error
            }
        }
        /// <summary>
        /// Round-trips the picture through an in-memory PNG into Magick.NET, where a 5% colour fuzz
        /// also turns near-white pixels transparent before it converts back. On failure it logs the
        /// error and returns the input unchanged.
        /// </summary>
        private BitmapSource MakeWhiteTransparent(BitmapSource bitmapSource) {
            try {
                Stream pngStream = new MemoryStream();
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                encoder.Save(pngStream);
                pngStream.Position = 0;
                var img = new MagickImage(pngStream) {
                    ColorFuzz = new Percentage(5)
                };
                img.Transparent(MagickColors.White);
                return img.ToBitmapSource();
            }
            catch (Exception ex) {
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, LogManager.WarningLevel.Verbose, true);
                return bitmapSource;
            }
        }
        #endregion Methods
    }

}
