/*
 * Draws a text watermark from a TextWatermarkModel onto a bitmap. DrawWatermark loads per-call
 * state from the model (text colour, shadow settings, offsets and a brush of the photo), draws the
 * photo into a DrawingVisual, and then calls DrawText either once or once per tile for
 * repeat-to-cover. It then renders the visual into a new bitmap. DrawText sizes the font and the
 * padded, bordered box, stores that size, optionally rotates the box, paints its background and
 * calls RenderText. RenderText applies the chosen text effect to the shared colour and shadow
 * fields, then draws outlined, shadowed, photo-filled or plain text.
 */
using iWatermarkProWinApp.Models;
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Point = System.Windows.Point;

namespace iWatermarkProWinApp
{
    public partial class TextWatermark : Watermark
    {
        #region Fields
        #endregion Fields

        #region Properties
        /// <summary>
        /// The Model base property cast to the text model; it is null when Model holds another
        /// type, and every drawing method dereferences it without a check.
        /// </summary>
        private TextWatermarkModel _model { get { return Model as TextWatermarkModel; } }
        protected FontStyle FontStyle { get; }
        protected FontWeight FontWeight { get; }
        protected double FontSize { get; set; }
        /// <summary>
        /// The colour the text is actually drawn with. It starts as the model's text colour in
        /// DrawWatermark and is inverted in place by the inverse effects, with ColorInveresed
        /// recording which state it is in.
        /// </summary>
        private System.Windows.Media.Color UpdatedTextColor { get; set; }
        protected bool IsDropShadowEnable { get; set; }
        protected int DropShadowOffset { get; set; }
        protected System.Windows.Media.Color DropShadowColor { get; set; }
        protected int DropShadowAngle { get; set; }
        protected int DropShadowRadius { get; set; }
        protected ImageBrush BackgroundBrush { get; set; }
        /// <summary>
        /// True while UpdatedTextColor holds the inverted colour. Because DrawText runs once per
        /// tile, RenderText checks this flag so that the colour is switched only once per change of
        /// effect rather than once per tile.
        /// </summary>
        private bool ColorInveresed;
        #endregion Properties

        #region Constructor
        /// <summary>
        /// Leaves Model unset; _model stays null until a derived type assigns Model.
        /// </summary>
        protected TextWatermark()
        {

        }

        public TextWatermark(TextWatermarkModel model)
        {
            Model = model;
        }
        #endregion Constructor

        #region Methods
        /// <summary>
        /// Draws one watermark box and its text at the current offsets, and stores the box size in
        /// WatermarkWidth and WatermarkHeight for the tiling loop.
        /// </summary>
        private void DrawText(DrawingContext drawingContext)
        {
            // Empty text draws nothing and leaves the stored box size as it was.
            if (string.IsNullOrEmpty(_model.WatermarkActualText))
            {
                return;
            }

            FontSize = Math.Max(1, _model.FontSize);
            // The base size is the model's font size capped at 999; the final size is raised to at
            // least 1 further down.
            FontSize = Math.Min(999, _model.FontSize);
            // In percent mode the size is a percentage of the image's shorter side in
            // device-independent units: 10 on a 2000 by 1500 image gives 150.
            double tempFontSize = _model.IsPixelMode ? FontSize : ((FontSize / 100) * Math.Min(SourceImage.Width, SourceImage.Height));
            double multipleToApplyToDimensions = 1;
            if (_model.SelectedScaling!= WatermarkScaling.Options.Actual)
            {
                multipleToApplyToDimensions = GetScaleFactor();
                // Any scaling other than Actual replaces the value above with FontSize times
                // the scale factor.
                tempFontSize = FontSize * multipleToApplyToDimensions;
            }
            // The text is measured with the final font size, so FontSize must be set before
            // MeasureString is called.
            FontSize = tempFontSize < 1 ? 1 : tempFontSize;
            var string_size = MeasureString(_model.WatermarkActualText);

            double rectWidth, rectHeight;
            double actualPadding = _model.Padding;
            double actualBorderThickness = _model.BorderThickness;
            if (_model.SelectedScaling!= WatermarkScaling.Options.Actual)
            {
                // With scaling, padding and border thickness are multiplied by the same factor as
                // the font and rounded to whole units.
                actualPadding = Math.Round(_model.Padding* multipleToApplyToDimensions);
                actualBorderThickness = Math.Round(actualBorderThickness * multipleToApplyToDimensions);
            }
            if (_model.IsPixelMode)
            {
                rectHeight = string_size.Height + actualPadding * 2 + actualBorderThickness * 2;
                rectWidth = string_size.Width + actualPadding * 2  + actualBorderThickness * 2;
            }
            else
            {
                if (_model.SelectedScaling== WatermarkScaling.Options.Actual)
                {
                    // In percent mode with Actual scaling, padding is a percentage of the text's
                    // smaller dimension. For text 400 by 100 with padding 10, this gives 10 units
                    // on each side.
                    actualPadding = ((Math.Min(string_size.Height, string_size.Width)) * actualPadding) / 100;
                }
                // The box is the text plus padding and border on both sides. For text 400 by 100,
                // padding 10 and border 2, the box is 424 by 124.
                rectHeight = string_size.Height + actualPadding * 2 + actualBorderThickness * 2;
                rectWidth = string_size.Width + actualPadding * 2 + actualBorderThickness * 2;
            }
            var box_width = rectWidth;
            var box_height = rectHeight;
            WatermarkWidth = Math.Max(1, rectWidth);
            WatermarkHeight = Math.Max(1, rectHeight);

            // This runs after the box size is stored; the drawing below reads Location after it.
            WatermarkImageLocation();

            // Border and background colours both take the model's opacity, so the whole box fades
            // with the text.
            var borderBrush = new SolidColorBrush(((SolidColorBrush)_model.BorderColor).Color.ApplyOpacity(_model.Opacity));
            var backgroundBrush = new SolidColorBrush(((SolidColorBrush)_model.BackgroundColor).Color.ApplyOpacity(_model.Opacity));

            var borderPen = new Pen(borderBrush, 0);
            var backgroundPen = new Pen(borderBrush, 0);

            var horizRadius = box_width / 2;
            var vertRadius = box_height / 2;

            var result = drawingContext;
            if (_model.Rotation > 0)
            {
                // The rotation is negated and turned about the box centre, so the box spins in
                // place. The matching Pop after the text keeps the transform from reaching later
                // tiles.
                result.PushTransform(new RotateTransform(_model.Rotation * -1, this.Location.X + horizRadius, this.Location.Y + vertRadius));
            }

            if (_model.IsBackgroundColor)
            {
                if (_model.BorderThickness > 0)
                {
                    // The whole box is filled with the border colour first. The background is then
                    // drawn inset by the border thickness on top of it, so only a ring of border
                    // colour stays visible.
                    result.DrawRoundedRectangle(borderBrush, borderPen, new System.Windows.Rect(this.Location.X, this.Location.Y, string_size.Width + (actualPadding * 2 + actualBorderThickness * 2), string_size.Height + (actualPadding * 2 + actualBorderThickness * 2)), _model.BorderCornerRadius, _model.BorderCornerRadius);
                    result.DrawRoundedRectangle(backgroundBrush, backgroundPen, new System.Windows.Rect(this.Location.X + actualBorderThickness, this.Location.Y + actualBorderThickness, string_size.Width + actualPadding * 2, string_size.Height + actualPadding * 2), _model.BorderCornerRadius, _model.BorderCornerRadius);
                }
                else
                {
                    // Without a border, only the background rectangle is drawn. Its inset is zero
                    // whenever the model's border thickness is zero.
                    result.DrawRoundedRectangle(backgroundBrush, backgroundPen, new System.Windows.Rect(this.Location.X + actualBorderThickness, this.Location.Y + actualBorderThickness, string_size.Width + actualPadding * 2, string_size.Height + actualPadding * 2), _model.BorderCornerRadius, _model.BorderCornerRadius);
                }
            }
            RenderText(result, box_width, box_height, actualBorderThickness, actualPadding);
            if (_model.Rotation > 0)
            {
                result.Pop();
            }
        }

        /// <summary>
        /// Applies the selected effect to the shared colour and shadow fields, then draws the text
        /// at a point aligned inside the box of the given size.
        /// </summary>
        private void RenderText(DrawingContext DC, double rectWidht, double rectHeight, double thickness, double padding)
        {
            switch (_model.SelectedTextEffect)
            {
                #region Colored Text Settings
                case iWatermarkProWinApp.Models.TextEffects.Options.Normal:
                    {
                        if (ColorInveresed == true)
                        {
                            ColorInveresed = false;
                            // Effects that show the normal colour undo an earlier inversion by
                            // inverting again and clearing the flag.
                            UpdatedTextColor = UpdatedTextColor.Inverse();
                        }
                        break;
                    }
                case iWatermarkProWinApp.Models.TextEffects.Options.Inverse:
                    {
                        if (ColorInveresed == false)
                        {
                            ColorInveresed = true;
                            UpdatedTextColor = UpdatedTextColor.Inverse();
                        }
                        break;
                    }
                case iWatermarkProWinApp.Models.TextEffects.Options.InverseOutline:
                    {
                        if (ColorInveresed == false)
                        {
                            ColorInveresed = true;
                            // Only the first switch to this effect clears the shadow flag. The
                            // outline branch below never draws a shadow for this effect in any
                            // case.
                            IsDropShadowEnable = false;
                            UpdatedTextColor = UpdatedTextColor.Inverse();
                        }
                        break;
                    }
                #endregion Colored Text Settings

                #region Shadod Text Settings
                case iWatermarkProWinApp.Models.TextEffects.Options.Embossed:
                    {
                        if (ColorInveresed == true)
                        {
                            ColorInveresed = false;
                            UpdatedTextColor = UpdatedTextColor.Inverse();
                        }

                        // These shadow values persist in the fields for the rest of this
                        // DrawWatermark call, because DrawWatermark reloads them from the model
                        // only at its start.
                        IsDropShadowEnable = true;
                        DropShadowOffset = 7;
                        DropShadowAngle = 330;
                        break;
                    }
                case iWatermarkProWinApp.Models.TextEffects.Options.BlackShadow:
                    {
                        if (ColorInveresed == true)
                        {
                            ColorInveresed = false;
                            UpdatedTextColor = UpdatedTextColor.Inverse();
                        }
                        IsDropShadowEnable = true;
                        DropShadowOffset = 7;
                        DropShadowAngle = 45;
                        DropShadowColor = System.Windows.Media.Colors.Black;
                        break;
                    }
                case iWatermarkProWinApp.Models.TextEffects.Options.WhiteShadow:
                    {
                        if (ColorInveresed == true)
                        {
                            ColorInveresed = false;
                            UpdatedTextColor = UpdatedTextColor.Inverse();
                        }

                        IsDropShadowEnable = true;
                        DropShadowOffset = 7;
                        DropShadowAngle = 45;
                        DropShadowColor = System.Windows.Media.Colors.White;
                        break;
                    }
                #endregion Shadod Text Settings

                #region Outlined Text Settings
                case iWatermarkProWinApp.Models.TextEffects.Options.Outlined:
                    if (ColorInveresed == true)
                    {
                        ColorInveresed = false;
                        UpdatedTextColor = UpdatedTextColor.Inverse();
                    }
                    break;
                #endregion Outlined Text Settings

                #region BackdroundShaded Text Settings
                case iWatermarkProWinApp.Models.TextEffects.Options.EmbossedBackground:
                    {
                        if (ColorInveresed == true)
                        {
                            ColorInveresed = false;
                            UpdatedTextColor = UpdatedTextColor.Inverse();
                        }
                        IsDropShadowEnable = true;
                        DropShadowOffset = 7;
                        DropShadowAngle = 330;
                        break;
                    }
                case iWatermarkProWinApp.Models.TextEffects.Options.Engraved:
                    {
                        if (ColorInveresed == true)
                        {
                            ColorInveresed = false;
                            UpdatedTextColor = UpdatedTextColor.Inverse();
                        }
                        IsDropShadowEnable = true;
                        DropShadowOffset = 7;
                        DropShadowAngle = 315;
                        break;
                    }
                case iWatermarkProWinApp.Models.TextEffects.Options.EngravedBackground:
                    {
                        if (ColorInveresed == true)
                        {
                            ColorInveresed = false;
                            UpdatedTextColor = UpdatedTextColor.Inverse();
                        }
                        IsDropShadowEnable = true;
                        DropShadowOffset = 7;
                        DropShadowAngle = 315;
                        break;
                    }
                    #endregion BackdroundShaded Text Settings
            }

            var m_text = _model.WatermarkActualText;

            var box_size = new System.Windows.Size(rectWidht, rectHeight);
            var str_size = MeasureString(m_text);

            // The aligned point is relative to the box; Location is added to get the position on
            // the image.
            var location = GetAlignmentLocation(str_size, box_size, thickness, padding);

            var text_location = location;
            var topLayerPos = new Point();
            topLayerPos.X = Location.X + location.X;
            topLayerPos.Y = Location.Y + location.Y;
            if (_model.SelectedTextEffect == iWatermarkProWinApp.Models.TextEffects.Options.Outlined ||
                 (_model.SelectedTextEffect == iWatermarkProWinApp.Models.TextEffects.Options.InverseOutline))
            {
                // Outlined effects draw only the stroked outline, with no shadow and no fill.
                DrawOutlineText(m_text, text_location, topLayerPos, DC);
            }
            else
            {
                if (IsDropShadowEnable == true)
                {
                    // The shadow is drawn first so that the main text covers it.
                    ShowDropShadow(m_text, topLayerPos, DC, _model.TextAlignment);
                }

                if (_model.SelectedTextEffect == iWatermarkProWinApp.Models.TextEffects.Options.EmbossedBackground ||
                     (_model.SelectedTextEffect == iWatermarkProWinApp.Models.TextEffects.Options.EngravedBackground))
                {
                    // The text is filled with the ImageBrush built from the source photo. With
                    // default brush settings, the whole photo is stretched across the text's
                    // bounds.
                    var formattedText = new FormattedText(
                    m_text,
                    CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    new Typeface(new FontFamily(_model.SelectedFont), FontStyle, FontWeight, FontStretches.Normal),
                    FontSize,
                    BackgroundBrush,
                    96)
                    {
                        TextAlignment = _model.TextAlignment
                    };

                    DC.DrawText(formattedText, topLayerPos);
                }
                else
                {
                    var formattedText = new FormattedText(
                   m_text,
                   CultureInfo.CurrentCulture,
                   FlowDirection.LeftToRight,
                    new Typeface(new FontFamily(_model.SelectedFont), FontStyle, FontWeight, FontStretches.Normal),
                    FontSize,
                    new SolidColorBrush(UpdatedTextColor.ApplyOpacity(_model.Opacity)),
                    96)
                    {
                        TextAlignment = _model.TextAlignment
                    };

                    DC.DrawText(formattedText, topLayerPos);
                }
            }
        }

        /// <summary>
        /// Draws two shadow copies of the text, each offset from the text position by a small
        /// amount chosen by DropShadowAngle. At 45 the copies sit 1 and 2 units up and to the
        /// right; any angle not listed uses 2 units up and to the right for both.
        /// </summary>
        protected void ShowDropShadow(string Text, Point TextPosition, DrawingContext dc, TextAlignment? textAlignemnt = null)
        {
            Point p1 = new Point(TextPosition.X, TextPosition.Y);
            Point p2 = new Point(TextPosition.X, TextPosition.Y);
            switch (DropShadowAngle)
            {
                case 0:
                    p1.X += 1; p1.Y -= 1;
                    p2.X -= 1; p2.Y += 1;
                    break;
                case 45:
                    p1.X += 1; p1.Y -= 1;
                    p2.X += 2; p2.Y -= 2;
                    break;
                case 135:
                    p1.X -= 1; p1.Y -= 1;
                    p2.X -= 2; p2.Y -= 2;
                    break;
                case 225:
                    p1.X -= 1; p1.Y += 1;
                    p2.X -= 2; p2.Y += 2;
                    break;
                case 315:
                    p1.X = p1.X; p1.Y += 1;
                    p2.X = p2.X; p2.Y += 1;
                    break;
                case 330:
                    p1.X += 1; p1.Y += 3;
                    p2.X += 1; p2.Y += 3;
                    break;
                default:
                    p1.X += 2; p1.Y -= 2;
                    p2.X += 2; p2.Y -= 2;
                    break;
            }

            // The shadow's opacity is the model's opacity reduced by ten times the blur value.
            FormattedText formattedText = new FormattedText(
                  Text,
                  CultureInfo.CurrentCulture,
                  FlowDirection.LeftToRight,
                 new Typeface(new FontFamily(_model.SelectedFont), FontStyle, FontWeight, FontStretches.Normal),
                 this.FontSize,
                 new SolidColorBrush(this.DropShadowColor.ApplyOpacity(_model.Opacity - _model.DropShadowBlur * 10)),
                 96);
            // Callers pass the text's alignment so that the shadow lines up with text drawn from
            // the same origin.
            if (textAlignemnt.HasValue)
            {
                formattedText.TextAlignment = textAlignemnt.Value;
            }

            dc.DrawText(formattedText, p1);
            dc.DrawText(formattedText, p2);
        }
        /// <summary>
        /// Returns the text origin relative to the box. FormattedText without a maximum width
        /// aligns around its origin, so centred text uses the box's middle and right-aligned text
        /// uses the inner right edge. For a box 300 wide with border 2 and padding 10, X is 12, 150
        /// or 288, and Y is always 12.
        /// </summary>
        private Point GetAlignmentLocation(Size currentTextSize, Size boxSize, double thickness, double padding)
        {
            double X = 0, Y = 0;
            switch (_model.TextAlignment)
            {
                case TextAlignment.Center:
                    X = (boxSize.Width / 2);
                    Y = Y + thickness + padding;
                    break;
                case TextAlignment.Left:
                    X = X + thickness + padding;
                    Y = Y + thickness + padding;
                    break;
                case TextAlignment.Right:
                    X = boxSize.Width - thickness - padding;
                    Y = Y + thickness + padding;
                    break;
                default:
                    // Any other alignment, such as Justify, puts the text at the box's corner with
                    // no inset.
                    return new Point(0, 0);
            }

            return new Point(X, Y);
        }

        /// <summary>
        /// Draws the text as hollow letters: its geometry is stroked with a 3-unit pen in the text
        /// colour and has no fill.
        /// </summary>
        private void DrawOutlineText(string texttoDraw, Point shadowLayerPos, Point topLayerPos, DrawingContext graphics)
        {
            var formattedText1 = new FormattedText(
               texttoDraw,
               CultureInfo.CurrentCulture,
               FlowDirection.LeftToRight,
               new Typeface(new FontFamily(_model.SelectedFont), FontStyle, FontWeight, FontStretches.Normal),
               this.FontSize,
               new SolidColorBrush(UpdatedTextColor.ApplyOpacity(_model.Opacity)),
               96)
            {
                TextAlignment = _model.TextAlignment
            };

            var tetxGeo = formattedText1.BuildGeometry(new Point(topLayerPos.X, topLayerPos.Y));
            graphics.DrawGeometry(null, new Pen(new SolidColorBrush(UpdatedTextColor.ApplyOpacity(_model.Opacity)), 3), tetxGeo);
        }

        /// <summary>
        /// Tiles the watermark across the whole image. The grid starts at 0 and runs one watermark
        /// size beyond the image's right and bottom edges.
        /// </summary>
        private void PerformTextRepeatToCover(BitmapSource sourceImage, DrawingContext drawingContext)
        {
            try
            {
                OffsetX = 0;
                OffsetY = 0;
                // The step is truncated to int on each pass: width 120.6 with gap 10 gives x = 0,
                // 130, 260. It is at least 1, so a negative gap cannot stall the loops.
                for (int y = 0; y <= sourceImage.Height + WatermarkHeight; y = (int)(y + Math.Max(1, WatermarkHeight + _model.TileToCoverGap)))
                {
                    for (int x = 0; x <= sourceImage.Width + WatermarkWidth; x = (int)(x + Math.Max(1, WatermarkWidth + _model.TileToCoverGap)))
                    {
                        // Each tile's origin is set just before DrawText is called for it.
                        OffsetX = x;
                        OffsetY = y;
                        DrawText(drawingContext);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the same instance unchanged for empty text or on error. Otherwise it returns a
        /// new bitmap with the source's pixel size and DPI.
        /// </summary>
        public override BitmapSource DrawWatermark(BitmapSource sourceImage)
        {
            if (string.IsNullOrEmpty(_model.WatermarkActualText))
            {
                return sourceImage;
            }
            // All per-call state is reset from the model here, so effects applied during an
            // earlier call do not carry over.
            SourceImage = sourceImage;
            UpdatedTextColor = ((SolidColorBrush)this._model.TextColor).Color;
            IsDropShadowEnable = this._model.IsDropShadow;
            DropShadowColor = ((SolidColorBrush)this._model.DropshadowColor).Color;
            DropShadowAngle = this._model.DropShadowAngle;
            DropShadowOffset = this._model.ShadowOffset;
            ColorInveresed = false;
            OffsetX = _model.OffsetXLocation;
            OffsetY = _model.OffsetYLocation;
            // The brush used by the photo-filled text effects.
            BackgroundBrush = new ImageBrush(sourceImage);
            try
            {
                var drawingVisual = new DrawingVisual();
                using (DrawingContext drawingContext = drawingVisual.RenderOpen())
                {
                    if (_model.SelectedLocation == WatermarkLocation.Options.RepeatToCover)
                    {
                        // The photo is drawn at its size in device-independent units, before the
                        // text, so the watermark lies on top of it.
                        drawingContext.DrawImage(sourceImage, new System.Windows.Rect(0, 0, sourceImage.Width, sourceImage.Height));
                        PerformTextRepeatToCover(sourceImage, drawingContext);
                    }
                    else
                    {
                        drawingContext.DrawImage(sourceImage, new System.Windows.Rect(0, 0, sourceImage.Width, sourceImage.Height));
                        DrawText(drawingContext);
                    }
                    // The drawing context must be closed before the visual can be rendered.
                    drawingContext.Close();

                    // The source's pixel size and DPI, so the drawing in device-independent units
                    // fills it and the photo keeps its resolution.
                    var bmp = new RenderTargetBitmap(
                    sourceImage.PixelWidth,
                    sourceImage.PixelHeight,
                    sourceImage.DpiX,
                    sourceImage.DpiY,
                    PixelFormats.Pbgra32);

                    bmp.Render(drawingVisual);
                    // Forces a garbage collection after rendering.
                    GC.Collect(3, GCCollectionMode.Forced);
                    return bmp;
                }
            }
            catch (Exception ex)
            {
                // Failures are reported to the user, and the source image is then returned
                // unchanged.
                MessageBox.Show(string.Format(MainWindow.main.gResx.GetString("ExceptionOccured", System.Threading.Thread.CurrentThread.CurrentCulture) + " {0}", ex.Message), globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return sourceImage;
            }

        }

        /// <summary>
        /// Returns the text's size at the current FontSize and the current font and style. Any
        /// exception during formatting yields a size of 1 by 1.
        /// </summary>
        protected Size MeasureString(string candidate)
        {
            try
            {
                // Measured with a pixels-per-dip value of 1.0, unlike the drawing calls, which
                // pass 96.
                var formattedText = new FormattedText(
                    candidate,
                    CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                     new Typeface(new FontFamily(_model.SelectedFont), FontStyle, FontWeight, FontStretches.Normal),
                    this.FontSize,
                    System.Windows.Media.Brushes.Black,
                    new System.Windows.Media.NumberSubstitution(),
                    1.0);

                return new System.Windows.Size(formattedText.Width, formattedText.Height);
            }
            catch
            {
                return new System.Windows.Size(1, 1);
            }
        }
        #endregion Methdos

    }
}
