/*
 * Draws curved text watermarks onto a bitmap, laying out each text line glyph by glyph around a
 * circle, either once or tiled across the whole image. DrawWatermark copies the model's shadow and
 * offset settings into inherited state and draws the source image. It then calls DrawArcText
 * directly, or through PerformArcTextRepeatToCover, which moves OffsetX and OffsetY tile by tile.
 * DrawArcText sizes the font and circle and shrinks the radius per line before handing each line
 * to DrawTextonCircle, whose text-effect switch may override the shadow settings copied earlier.
 * The result is rendered into a new bitmap with the same pixel size as the source.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using iWatermarkProWinApp.Models;

namespace iWatermarkProWinApp
{
    /// <summary>
    /// Arc-text variant of TextWatermark whose settings all come from an ArcTextWatermarkModel.
    /// </summary>
    public class ArcTextWatermark : TextWatermark
    {
        /// <summary>
        /// Typed view of the inherited Model; it is null if Model holds any other model type, and
        /// every draw step reads settings through it.
        /// </summary>
        private ArcTextWatermarkModel _model => Model as ArcTextWatermarkModel;

        public ArcTextWatermark(ArcTextWatermarkModel model)
        {
            Model = model;
        }

        public override BitmapSource DrawWatermark(BitmapSource sourceImage)
        {
            // With no text the input bitmap is returned as is, without any rendering.
            if (string.IsNullOrEmpty(_model.WatermarkActualText))return sourceImage;
            // These settings are copied again on every call, so shadow values changed by a text
            // effect in an earlier call do not carry over.
            SourceImage = sourceImage;
            IsDropShadowEnable = _model.IsDropShadow;
            DropShadowColor = (_model.DropshadowColor as SolidColorBrush).Color;
            DropShadowAngle = _model.DropShadowAngle;
            DropShadowRadius = _model.DropShadowBlur;
            DropShadowOffset = _model.ShadowOffset;
            OffsetX = _model.OffsetXLocation;
            OffsetY = _model.OffsetYLocation;
            // Brush filled with the source photo, used by the background effects to paint glyphs
            // with the image itself.
            BackgroundBrush = new ImageBrush(sourceImage);
            DrawingVisual drawingVisual = new DrawingVisual();
            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {                
                // Both branches paint the source image first, so the text is drawn over it.
                if (_model.SelectedLocation == WatermarkLocation.Options.RepeatToCover)
                {
                    drawingContext.DrawImage(sourceImage, new Rect(0, 0, sourceImage.Width, sourceImage.Height));
                    PerformArcTextRepeatToCover(sourceImage, drawingContext);
                }
                else
                {
                    drawingContext.DrawImage(sourceImage, new Rect(0, 0, sourceImage.Width, sourceImage.Height));
                    DrawArcText(drawingContext);
                }                
                drawingContext.Close();                
                // Renders at the image's own pixel size and DPI, so its resolution is kept.
                RenderTargetBitmap target = new RenderTargetBitmap(sourceImage.PixelWidth, sourceImage.PixelHeight, sourceImage.DpiX, sourceImage.DpiY, PixelFormats.Pbgra32);
                target.Render(drawingVisual);
                // Forces a full garbage collection before the new bitmap is returned.
                GC.Collect(3, GCCollectionMode.Forced);
                return target;
            }            
        }        

        /// <summary>
        /// Draws one line of text evenly around a circle of the given radius centred at center and
        /// offset by Location; textheight sets the thickness of the optional background ring.
        /// </summary>
        private void DrawTextonCircle(DrawingContext drawingContext, string text, int textheight, Point center, double radius)
        {
            // Updates Location, which places both the ring and the glyphs below.
            WatermarkImageLocation();
            Pen penBackground = new Pen(new SolidColorBrush(((SolidColorBrush)_model.BackgroundColor).Color.ApplyOpacity(_model.Opacity)), textheight);
            if (_model.IsBackgroundColor)
            {
                // The background ring is drawn as an ellipse stroked with a pen as thick as the text.
                drawingContext.DrawEllipse(new SolidColorBrush(Colors.Transparent), penBackground, new Point(Location.X + center.X, Location.Y + center.Y), radius, radius);
            }
            Color textColor = (_model.TextColor as SolidColorBrush).Color;
            // The inverse effects only change the text colour; the shadow effects turn the shadow
            // on and replace the model's offset, angle and, for most, blur. Example: opacity 60
            // gives a blur radius of (100 - 60) / 10 = 4. Embossed and Engraved keep the model's
            // shadow colour, while BlackShadow and WhiteShadow force their own.
            switch (_model.SelectedTextEffect)
            {
                case Models.TextEffects.Options.InverseOutline:
                    textColor = (_model.TextColor as SolidColorBrush).Color.Inverse();
                    break;
                case Models.TextEffects.Options.Embossed:
                    IsDropShadowEnable = true;
                    DropShadowOffset = 7;
                    DropShadowRadius = (100 - _model.Opacity) / 10;
                    DropShadowAngle = 315;
                    break;
                case Models.TextEffects.Options.BlackShadow:
                    IsDropShadowEnable = true;
                    DropShadowOffset = 7;
                    DropShadowRadius = (100 - _model.Opacity) / 10;
                    DropShadowAngle = 45;
                    DropShadowColor = Colors.Black;
                    break;
                case Models.TextEffects.Options.WhiteShadow:
                    IsDropShadowEnable = true;
                    DropShadowOffset = 7;
                    DropShadowRadius = (100 - _model.Opacity) / 10;
                    DropShadowAngle = 45;
                    DropShadowColor = Colors.White;
                    break;
                case Models.TextEffects.Options.EmbossedBackground:
                    IsDropShadowEnable = true;
                    DropShadowOffset = 7;
                    DropShadowAngle = 330;
                    break;
                case Models.TextEffects.Options.Engraved:
                    IsDropShadowEnable = true;
                    DropShadowOffset = 7;
                    DropShadowRadius = (100 - _model.Opacity) / 10;
                    DropShadowAngle = 315;
                    break;
                case Models.TextEffects.Options.EngravedBackground:
                    IsDropShadowEnable = true;
                    DropShadowOffset = 7;
                    DropShadowAngle = 330;
                    break;
                case Models.TextEffects.Options.Inverse:
                    textColor = ((SolidColorBrush)_model.TextColor).Color.Inverse();
                    break;
                default:
                    break;
            }
            double offset = 0.0;
            // Inverted text is reversed and every glyph is turned a further 180 degrees, so it
            // reads the other way round the circle.
            if (_model.IsInvertText)
            {
                char[] newText = text.ToCharArray();

                Array.Reverse(newText);
                text = new string(newText);
                offset = 180;
            }
            // The extra space takes one slot of the circle, leaving a gap between the last and the
            // first glyph.
            text += " ";
            double textLength = text.Length;
            // Each glyph gets an equal share of 360 degrees, starting half a share in. Example:
            // "AB" becomes "AB " with 3 slots of 120 degrees, giving the space a textangle of 210,
            // B 90 and A -30.
            double angleBetweenChars = 360.0 / textLength;
            double curAngle = angleBetweenChars / 2;
            double offsetX = Location.X + center.X;
            double offsetY = Location.Y + center.Y;
            // All glyph positions below are relative to the circle centre; this transform is
            // popped after the loop.
            drawingContext.PushTransform(new TranslateTransform(offsetX, offsetY));

            // Walks the text from its end so that, with textangle decreasing, the characters read
            // clockwise on screen.
            for (int i = text.Length - 1; i >= 0; i--)
            {
                string curChar = new string(text[i], 1);

                Size ftextSize = MeasureString(curChar);

                // textangle is the glyph's rotation and its position on the circle is 90 degrees
                // less, so a glyph with textangle 0 sits upright at the top; RotationAngle turns
                // the whole ring.
                double textangle = 270 - curAngle;
                textangle += _model.RotationAngle;

                double textRadians = ((textangle - 90) / 180) * Math.PI;

                // Subtracting half the glyph size puts the glyph's centre, not its top-left
                // corner, on the circle.
                double textOffsetX = -ftextSize.Width / 2 + radius * Math.Cos(textRadians);
                double textOffsetY = -ftextSize.Height / 2 + radius * Math.Sin(textRadians);
                // Rotates the glyph about its own centre so it stays tangent to the circle; this
                // transform is popped at the end of each iteration.
                drawingContext.PushTransform(new RotateTransform(textangle-offset,textOffsetX+ftextSize.Width/2, textOffsetY + ftextSize.Height / 2));

                // Normal draws the drop shadow when it is enabled; Inverse draws plain text in the
                // inverted colour without a shadow.
                if (_model.SelectedTextEffect == Models.TextEffects.Options.Normal || _model.SelectedTextEffect == Models.TextEffects.Options.Inverse)
                {
                    if (_model.SelectedTextEffect == Models.TextEffects.Options.Normal && IsDropShadowEnable)
                    {
                        ShowDropShadow(curChar, new Point(textOffsetX, textOffsetY), drawingContext);
                    }
                    drawingContext.DrawText(new FormattedText(curChar, System.Globalization.CultureInfo.CurrentCulture,
                     FlowDirection.LeftToRight, new Typeface(new FontFamily(_model.SelectedFont), FontStyle,
                                            FontWeight, FontStretches.Normal), FontSize, new SolidColorBrush(textColor.ApplyOpacity(_model.Opacity)), 96), new Point(textOffsetX, textOffsetY));
                }
                
                // Outline effects stroke the glyph outline with a pen 3 units wide instead of
                // filling it.
                if (_model.SelectedTextEffect == Models.TextEffects.Options.Outlined || _model.SelectedTextEffect == Models.TextEffects.Options.InverseOutline)
                {
                    var formattedText = new FormattedText(curChar, System.Globalization.CultureInfo.CurrentCulture,
                                     FlowDirection.LeftToRight, new Typeface(new FontFamily(_model.SelectedFont), FontStyle,
                                            FontWeight, FontStretches.Normal), FontSize, new SolidColorBrush(textColor.ApplyOpacity(_model.Opacity)), 96) { TextAlignment = TextAlignment.Center };

                    // Build the geometry object that represents the text.
                    var textGeometry = formattedText.BuildGeometry(new Point(textOffsetX + ftextSize.Width / 2, textOffsetY));

                    drawingContext.DrawGeometry(null, new Pen(new SolidColorBrush(textColor.ApplyOpacity(_model.Opacity)), 3), textGeometry);
                }
                // Shadow effects draw the shadow first so the glyph covers it.
                if (_model.SelectedTextEffect == Models.TextEffects.Options.Engraved || _model.SelectedTextEffect == Models.TextEffects.Options.Embossed||
                    _model.SelectedTextEffect == Models.TextEffects.Options.BlackShadow || _model.SelectedTextEffect == Models.TextEffects.Options.WhiteShadow)
                {
                    ShowDropShadow(curChar, new Point(textOffsetX, textOffsetY), drawingContext);
                    drawingContext.DrawText(new FormattedText(curChar, System.Globalization.CultureInfo.CurrentCulture,
                     FlowDirection.LeftToRight, new Typeface(new FontFamily(_model.SelectedFont), FontStyle,
                                            FontWeight, FontStretches.Normal), FontSize, new SolidColorBrush(textColor.ApplyOpacity(_model.Opacity)), 96), new Point(textOffsetX, textOffsetY));
                }
                if(_model.SelectedTextEffect == Models.TextEffects.Options.EmbossedBackground|| _model.SelectedTextEffect == Models.TextEffects.Options.EngravedBackground)
                {                    
                    // Glyph is painted with the source image itself, so text shows the photo
                    // beneath.
                    drawingContext.DrawText(new FormattedText(curChar, System.Globalization.CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight, new Typeface(new FontFamily(_model.SelectedFont), FontStyle,
                                           FontWeight, FontStretches.Normal), FontSize, BackgroundBrush, 96), new Point(textOffsetX, textOffsetY));
                }
                
                curAngle += angleBetweenChars;
                // Pops the per-glyph rotation so the next glyph starts again from the
                // circle-centre transform only.
                drawingContext.Pop();
            }
            
            drawingContext.Pop();
        }

        /// <summary>
        /// Sizes the font and the circle for the current tile, then draws each text line as a ring
        /// inside the previous one.
        /// </summary>
        private void DrawArcText(DrawingContext drawingContext)
        {
            try
            {
                if (string.IsNullOrEmpty(_model.WatermarkActualText))
                {
                    _model.WatermarkActualText = string.Empty;
                }
                // FontSize is kept between 1 and 999 before any scaling.
                FontSize = Math.Max(1, _model.FontSize);
                FontSize = Math.Min(999, FontSize);
                // Outside pixel mode the size is a percentage of the shorter image side, so 10 on
                // a 2000 x 1000 image gives 100. A scaling option other than Actual replaces this
                // with the clamped size times GetScaleFactor.
                var fFontSize = _model.IsPixelMode ? FontSize : (FontSize / 100.0) * Math.Min(SourceImage.Width, SourceImage.Height);
                if (_model.SelectedScaling != WatermarkScaling.Options.Actual)
                {
                    fFontSize = FontSize * GetScaleFactor();
                }
                FontSize = fFontSize < 1 ? 1 : fFontSize;
                // Auto radius makes the circle's diameter the larger of 50 and the width of the
                // whole text measured as one line.
                if (_model.IsAutoRadius)
                {
                    WatermarkWidth = WatermarkHeight = 50;
                    var sizeText = MeasureString(_model.WatermarkActualText.Replace('\n', ' '));
                    if (WatermarkWidth < (int)sizeText.Width)
                    {
                        WatermarkWidth = WatermarkHeight = (int)sizeText.Width;
                    }
                }
                else
                {
                    // Otherwise Radius is a percentage of the image width, so 40 on a 1000-wide
                    // image gives a diameter of 400.
                    WatermarkWidth = WatermarkHeight = ((_model.Radius * SourceImage.Width) / 100.0);
                }

                var middlePoint = new Point(WatermarkWidth / 2, WatermarkHeight / 2);
                double radius = Math.Min(WatermarkWidth, WatermarkHeight) / 2;

                // Splitting on both '\n' and '\r' leaves an empty entry for each "\r\n" pair;
                // those entries are skipped below.
                var linesArray = _model.WatermarkActualText.Split(new[] { '\n', '\r' });

                for (int i = 0; i < linesArray.Length; i++)
                {
                    if (!string.IsNullOrEmpty(linesArray[i]))
                    {
                        var sizeText = MeasureString(linesArray[i]);

                        if (i == 0)
                            radius -= Math.Max(1, sizeText.Height / 2);
                        else
                        {
                            radius -= sizeText.Height;
                            if (radius < 0)
                                throw new Exception("ArcText radius is too small to adjust text");
                        }

                        DrawTextonCircle(drawingContext, linesArray[i], (int)sizeText.Height, middlePoint, radius);
                    }
                }
            }
            catch (Exception ex)
            {

                // Errors are shown to the user instead of thrown, so the image is still returned.
                // Every tile fails the same way, so tiling shows the error for the first tile only.
                if (_model.SelectedLocation != WatermarkLocation.Options.RepeatToCover || (OffsetX == 0 && OffsetY == 0))
                    MessageBox.Show(MainWindow.main.gResx.GetString("ExceptionOccured",System.Threading.Thread.CurrentThread.CurrentCulture) + ex.Message);
            }
        }

      
        /// <summary>
        /// Tiles the arc watermark over the image, drawing it at each grid offset, left to right
        /// and top to bottom.
        /// </summary>
        private void PerformArcTextRepeatToCover(BitmapSource sourceImage, DrawingContext drawingContext)
        {
            try
            {
                // Starting at zero makes the first tile the one that reports errors from
                // DrawArcText.
                OffsetX = 0.0f;
                OffsetY = 0.0f;

                // Limits run one watermark past the edges so partly visible tiles at the border
                // are still drawn. The size used comes from the previous draw, and the step is at
                // least 1 so the loops end.
                for (int i = 0; i <= sourceImage.Height + WatermarkHeight; i += Math.Max(1, (int)(WatermarkHeight + _model.TileToCoverGap)))
                {
                    for (int j = 0; j <= sourceImage.Width + WatermarkWidth; j += Math.Max(1, (int)(WatermarkWidth + _model.TileToCoverGap)))
                    {
                        OffsetX = j;
                        OffsetY = i;
                        DrawArcText(drawingContext);
                    }
                }
            }
            catch
            {
            }
        }
    }
}
