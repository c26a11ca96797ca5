/*
 * Draws a text watermark as a band that spans the full width of the image, or its full height when
 * the banner is vertical, with the text placed inside the band. DrawWatermark copies the model's
 * drop-shadow, offset and font settings onto inherited properties, measures the text and sizes the
 * band from it. DrawTextonBanner then reads those same properties: it places the band, paints the
 * source and an optional background strip, applies the chosen text effect, draws the text and
 * renders everything to a new bitmap. DrawWatermark must run before DrawTextonBanner, because the
 * drawing relies on the sizes and font values it leaves behind.
 */
namespace iWatermarkProWinApp {
    using System;
    using System.Windows;
    using System.Windows.Media.Imaging;
    using System.Windows.Media;
    using System.Drawing;
    using iWatermarkProWinApp.Models;
    using System.Threading;

    public class BannerWatermark : TextWatermark {
        #region Fields

        /// <summary>
        /// Casts the shared Model, so it is null when Model holds another model type; DrawWatermark
        /// would then throw, and its catch returns the image unchanged.
        /// </summary>
        private BannerWatermarkModel _model => Model as BannerWatermarkModel;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// The model is stored as given; every setting is read from it again on each DrawWatermark
        /// call.
        /// </summary>
        public BannerWatermark(BannerWatermarkModel model) {
            Model = model;
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Returns the source unchanged when the text is empty or when any step throws; otherwise
        /// returns a newly rendered bitmap with the banner on it.
        /// </summary>
        public override BitmapSource DrawWatermark(BitmapSource sourceImage) {
            try {
                if (string.IsNullOrEmpty(_model.WatermarkActualText))
                    return sourceImage;

                // SourceImage is set first because the percent font size below and the band size
                // read its width and height.
                SourceImage = sourceImage;
               // drop shadow                 
                IsDropShadowEnable = _model.IsDropShadow;
                // The model's shadow brush is cast to SolidColorBrush, so any other brush type
                // throws and lands in the catch.
                DropShadowColor = ((SolidColorBrush)_model.DropshadowColor).Color;
                DropShadowAngle = _model.DropShadowAngle;
                DropShadowRadius = _model.DropShadowBlur;
                DropShadowOffset = _model.ShadowOffset;

                OffsetX = _model.OffsetXLocation;
                OffsetY = _model.OffsetYLocation;
                // Fills the glyphs with the photo itself for the EmbossedBackground and
                // EngravedBackground effects.
                BackgroundBrush = new ImageBrush(sourceImage);
                FontSize = Math.Max(1, _model.FontSize);
                FontSize = Math.Min(999, _model.FontSize);
                // In percent mode the size is a share of the shorter image side: a size of 5 on a
                // 2000x1500 image gives 5 / 100 * 1500 = 75. Pixel mode keeps the value as it is.
                FontSize = _model.IsPixelMode ? FontSize : ((FontSize / 100) * Math.Min(SourceImage.Width, SourceImage.Height));
                // Keeps a tiny percent result at 1 or more, so the text can still be measured and
                // drawn.
                FontSize = FontSize < 1 ? 1 : FontSize;
                // The measured height is truncated to an int and is used both for the band
                // thickness and for centring the text inside the band.
                int textheight = ((int)(MeasureString(_model.WatermarkActualText)).Height);
               
                if (!_model.IsVerticalBanner) {
                    WatermarkWidth = SourceImage.Width;
                    WatermarkHeight = textheight;
                    // Pixel mode adds Padding on each side. Percent mode adds Padding percent of
                    // the text height on each side: a text height of 40 with Padding 10 gives 40 +
                    // 4 + 4 = 48.
                    WatermarkHeight = WatermarkHeight + (_model.IsPixelMode ? (_model.Padding * 2) : (((WatermarkHeight * _model.Padding) / 100) + ((WatermarkHeight * _model.Padding) / 100)));
                }
                else {
                    // A vertical band takes the text height as its width, because the text is
                    // later turned by 90 or 270 degrees.
                    WatermarkWidth = textheight;

                    WatermarkHeight = SourceImage.Height;
                    WatermarkWidth = WatermarkWidth + (_model.IsPixelMode ? _model.Padding * 2 : (((WatermarkWidth * _model.Padding) / 100) + ((WatermarkWidth * _model.Padding) / 100)));
                }

                // The truncated text height is passed on, so the centring matches the band
                // computed above.
                return DrawTextonBanner(_model.WatermarkActualText, textheight);
            }
            catch (Exception ex) {
                // Errors are shown to the user and the image passed in is returned unchanged.
                MessageBox.Show(MainWindow.main.gResx.GetString("ExceptionOccured", Thread.CurrentThread.CurrentCulture) + ex.Message);
                return sourceImage;
            }
        }

        /// <summary>
        /// Composes source, band and text in one DrawingVisual, using the sizes, font and shadow
        /// values left by DrawWatermark.
        /// </summary>
        private BitmapSource DrawTextonBanner(string text, int textheight) {
            // Must follow the band sizing: the inherited method derives Location from
            // WatermarkWidth, WatermarkHeight and the offsets.
            WatermarkImageLocation();
            DrawingVisual drawingVisual = new DrawingVisual();
            using (DrawingContext drawingContext = drawingVisual.RenderOpen()) {
                // The source is painted first, so the band and text composite over it at the
                // image's DIP size.
                drawingContext.DrawImage(SourceImage, new Rect(0, 0, SourceImage.Width, SourceImage.Height));
                if (_model.IsBackgroundColor) {
                    // The strip fills exactly the band at Location, tinted with the model opacity.
                    drawingContext.DrawRectangle(new SolidColorBrush(ColorExtensions.ApplyOpacity(((SolidColorBrush)_model.BackgroundColor).Color, _model.Opacity)), null, new System.Windows.Rect(Location.X, Location.Y, WatermarkWidth, WatermarkHeight));
                }
                System.Windows.Media.Color UpdatedTextColor = ((SolidColorBrush)_model.TextColor).Color;
                // The shadow-style effects force the drop shadow on with offset 7. Their blur
                // follows opacity, e.g. Opacity 80 gives (100 - 80) / 10 = 2. These values stay on
                // the object until the next DrawWatermark copies the model values back. Inverse
                // and InverseOutline swap in the inverted text colour.
                switch (_model.SelectedTextEffect) {
                    case TextEffects.Options.InverseOutline:
                        UpdatedTextColor = ((SolidColorBrush)_model.TextColor).Color.Inverse();
                        break;
                    case TextEffects.Options.Embossed:
                        IsDropShadowEnable = true;
                        DropShadowOffset = 7;
                        DropShadowRadius = (100 - _model.Opacity) / 10;
                        DropShadowAngle = 315;
                        break;
                    case TextEffects.Options.BlackShadow:
                        IsDropShadowEnable = true;
                        DropShadowOffset = 7;
                        DropShadowRadius = (100 - _model.Opacity) / 10;
                        DropShadowAngle = 45;
                        DropShadowColor = Colors.Black;
                        break;
                    case TextEffects.Options.WhiteShadow:
                        IsDropShadowEnable = true;
                        DropShadowOffset = 7;
                        DropShadowRadius = (100 - _model.Opacity) / 10;
                        DropShadowAngle = 45;
                        DropShadowColor = Colors.White;
                        break;
                    case TextEffects.Options.EmbossedBackground:
                        IsDropShadowEnable = true;
                        DropShadowOffset = 7;
                        DropShadowRadius = (100 - _model.Opacity) / 10;
                        DropShadowAngle = 330;
                        break;
                    case TextEffects.Options.Engraved:
                        IsDropShadowEnable = true;
                        DropShadowOffset = 7;
                        DropShadowRadius = (100 - _model.Opacity) / 10;
                        DropShadowAngle = 315;
                        break;
                    case TextEffects.Options.EngravedBackground:
                        IsDropShadowEnable = true;
                        DropShadowOffset = 7;
                        DropShadowRadius = (100 - _model.Opacity) / 10;
                        DropShadowAngle = 330;
                        break;
                    case TextEffects.Options.Normal:
                        break;
                    case TextEffects.Options.Inverse:
                        UpdatedTextColor = ((SolidColorBrush)_model.TextColor).Color.Inverse();
                        break;
                }
                // The text origin starts at the band's top-left corner and is shifted below
                // according to the alignment.
                int TextXlocation = (int)Location.X;
                int TextYlocation = (int)Location.Y;
                // The FormattedText gets the same alignment, so X is the text's left edge, centre
                // or right edge; this is why Center adds half the band width and Right adds the
                // image width. Example: a band at Y 300 with height 48 and text height 40 gives Y
                // = 300 + 24 - 20 = 304. Any other alignment keeps the top-left corner.
                switch (_model.TextAlignment) {
                    case TextAlignment.Left:
                        if (!_model.IsVerticalBanner) {
                            TextYlocation += (int)(WatermarkHeight / 2) - (textheight / 2);
                        }
                        else {
                            TextXlocation += (int)(WatermarkWidth / 2) - (textheight / 2);
                        }
                        break;
                    case TextAlignment.Center:
                        if (!_model.IsVerticalBanner) {
                            TextXlocation += (int)(WatermarkWidth / 2);
                            TextYlocation += (int)(WatermarkHeight / 2) - (textheight / 2);
                        }
                        else {
                            TextXlocation += (int)(WatermarkWidth / 2) - (textheight / 2);
                            TextYlocation += (int)(WatermarkHeight / 2);
                        }
                        break;
                    case TextAlignment.Right:
                        if (!_model.IsVerticalBanner) {
                            TextXlocation += (int)SourceImage.Width;
                            TextYlocation += (int)(WatermarkHeight / 2) - (textheight / 2);
                        }
                        else {
                            TextXlocation += (int)(WatermarkWidth / 2) - (textheight / 2);
                            TextYlocation += (int)(SourceImage.Height);
                        }
                        break;
                }
                // Layers are drawn in order: outline, then shadow, then the filled text, so the
                // fill sits on top.
                if (!_model.IsVerticalBanner) {
                    if (_model.SelectedTextEffect == TextEffects.Options.Outlined || _model.SelectedTextEffect == TextEffects.Options.InverseOutline) {
                        // Outlined and InverseOutline get only this stroked outline, because the
                        // fill branches below exclude them.
                        DrawOutlineText(text, new System.Windows.Point(TextXlocation, TextYlocation), new System.Windows.Point(TextXlocation, TextYlocation), drawingContext, UpdatedTextColor);
                    }
                    if (_model.SelectedTextEffect == TextEffects.Options.Normal || _model.SelectedTextEffect == TextEffects.Options.Inverse) {
                        // Normal shows a shadow only when the model enables it; Inverse draws no
                        // shadow here.
                        if (_model.SelectedTextEffect == TextEffects.Options.Normal && IsDropShadowEnable) {
                            ShowDropShadow(text, new System.Windows.Point(TextXlocation, TextYlocation), drawingContext, _model.TextAlignment);
                        }
                    }

                    // Outlined uses the model's own shadow settings; the other effects listed use
                    // the shadow values forced in the effect switch.
                    if (_model.SelectedTextEffect == TextEffects.Options.Outlined
                        || _model.SelectedTextEffect == TextEffects.Options.Embossed
                        || _model.SelectedTextEffect == TextEffects.Options.BlackShadow
                        || _model.SelectedTextEffect == TextEffects.Options.WhiteShadow
                        || _model.SelectedTextEffect == TextEffects.Options.EmbossedBackground
                        || _model.SelectedTextEffect == TextEffects.Options.Engraved
                        || _model.SelectedTextEffect == TextEffects.Options.EngravedBackground) {
                        ShowDropShadow(text, new System.Windows.Point(TextXlocation, TextYlocation), drawingContext, _model.TextAlignment);
                    }

                    // The background effects fill the glyphs with the source image instead of a
                    // colour, so the photo shows through the letters over their shadow.
                    if (_model.SelectedTextEffect == TextEffects.Options.EmbossedBackground || _model.SelectedTextEffect == TextEffects.Options.EngravedBackground) {
                        FormattedText backgroundFilledText = new FormattedText(text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(new System.Windows.Media.FontFamily(_model.SelectedFont), FontStyle, FontWeight, FontStretches.Normal), FontSize, BackgroundBrush, 96) {
                            TextAlignment = _model.TextAlignment
                        };
                        drawingContext.DrawText(backgroundFilledText, new System.Windows.Point(TextXlocation, TextYlocation));
                    }
                    else if (_model.SelectedTextEffect != TextEffects.Options.Outlined && _model.SelectedTextEffect != TextEffects.Options.InverseOutline) {
                        // The text is filled with the effect colour at the model opacity; the last
                        // argument is FormattedText's pixels-per-DIP value.
                        FormattedText mainText = new FormattedText(text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(new System.Windows.Media.FontFamily(_model.SelectedFont), FontStyle, FontWeight, FontStretches.Normal), FontSize, new SolidColorBrush(UpdatedTextColor.ApplyOpacity(_model.Opacity)), 96) {
                            TextAlignment = _model.TextAlignment
                        };
                        drawingContext.DrawText(mainText, new System.Windows.Point(TextXlocation, TextYlocation));
                    }
                }
                else {
                    // Vertical text is drawn at (0,0) under a translate-then-rotate transform. At
                    // 270 degrees the text runs upward from the origin and its height extends to
                    // the right. For Left, the shift by the text width makes the span end at the
                    // band top; for Right, it makes the span end at the band bottom.
                    if (_model.IsInvertText) {
                        switch (_model.TextAlignment) {
                            case TextAlignment.Left:
                                drawingContext.PushTransform(new TranslateTransform(TextXlocation, TextYlocation + MeasureString(text).Width));
                                break;
                            case TextAlignment.Center:
                                drawingContext.PushTransform(new TranslateTransform(TextXlocation, TextYlocation));
                                break;
                            case TextAlignment.Right:
                                drawingContext.PushTransform(new TranslateTransform(TextXlocation, TextYlocation - MeasureString(text).Width));
                                break;
                        }
                        drawingContext.PushTransform(new RotateTransform(270));
                    }
                    else {
                        // At 90 degrees the text runs downward and its height extends to the left,
                        // so shifting X by the text height keeps the glyphs inside the band. No
                        // alignment shift is needed here, because Right-aligned text already ends
                        // at the band bottom.
                        drawingContext.PushTransform(new TranslateTransform(TextXlocation + MeasureString(text).Height, TextYlocation));
                        drawingContext.PushTransform(new RotateTransform(90));
                    }

                    // The same layer order and effect rules as the horizontal branch, now in
                    // rotated coordinates.
                    if (_model.SelectedTextEffect == TextEffects.Options.Outlined || _model.SelectedTextEffect == TextEffects.Options.InverseOutline) {
                        DrawOutlineText(text, new System.Windows.Point(0, 0), new System.Windows.Point(0, 0), drawingContext, UpdatedTextColor);
                    }
                    if (_model.SelectedTextEffect == TextEffects.Options.Normal || _model.SelectedTextEffect == TextEffects.Options.Inverse) {
                        if (_model.SelectedTextEffect == TextEffects.Options.Normal && IsDropShadowEnable) {
                            ShowDropShadow(text, new System.Windows.Point(0, 0), drawingContext, _model.TextAlignment);
                        }
                    }
                    if (_model.SelectedTextEffect == TextEffects.Options.Outlined
                        || _model.SelectedTextEffect == TextEffects.Options.Embossed
                        || _model.SelectedTextEffect == TextEffects.Options.BlackShadow
                        || _model.SelectedTextEffect == TextEffects.Options.WhiteShadow
                        || _model.SelectedTextEffect == TextEffects.Options.EmbossedBackground
                        || _model.SelectedTextEffect == TextEffects.Options.Engraved
                        || _model.SelectedTextEffect == TextEffects.Options.EngravedBackground) {
                        ShowDropShadow(text, new System.Windows.Point(0, 0), drawingContext, _model.TextAlignment);
                    }

                    // Image-filled glyphs for the background effects, at the rotated origin.
                    if (_model.SelectedTextEffect == TextEffects.Options.EmbossedBackground || _model.SelectedTextEffect == TextEffects.Options.EngravedBackground) {
                        FormattedText backgroundFilledText = new FormattedText(text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(new System.Windows.Media.FontFamily(_model.SelectedFont), FontStyle, FontWeight, FontStretches.Normal), FontSize, BackgroundBrush, 96) {
                            TextAlignment = _model.TextAlignment
                        };

                        drawingContext.DrawText(backgroundFilledText, new System.Windows.Point(0, 0));
                    }
                    else if (_model.SelectedTextEffect != TextEffects.Options.Outlined && _model.SelectedTextEffect != TextEffects.Options.InverseOutline) {
                        // The normal filled text at the rotated origin, using the effect colour
                        // and the model opacity.
                        FormattedText mainText = new FormattedText(text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(new System.Windows.Media.FontFamily(_model.SelectedFont), FontStyle, FontWeight, FontStretches.Normal), FontSize, new SolidColorBrush(UpdatedTextColor.ApplyOpacity(_model.Opacity)), 96) {
                            TextAlignment = _model.TextAlignment
                        };
                        drawingContext.DrawText(mainText, new System.Windows.Point(0, 0));
                    }
                }
                drawingContext.Close();
            }
            // Output is Pbgra32 at the source's pixel size and DPI.
            var target = new RenderTargetBitmap(SourceImage.PixelWidth, SourceImage.PixelHeight, SourceImage.DpiX, SourceImage.DpiY, PixelFormats.Pbgra32);
            // Rendering happens after the context closes, so all pushed transforms and layers are
            // already recorded in the visual.
            target.Render(drawingVisual);
            GC.Collect(3, GCCollectionMode.Forced);
            return target;
        }
       
        /// <summary>
        /// Builds the glyph geometry at topLayerPos and strokes it with a 3-unit pen and no fill,
        /// which gives hollow letters. The stroke uses the effect colour, inverted for
        /// InverseOutline, at the model opacity.
        /// </summary>
        private void DrawOutlineText(string TexttoDraw, System.Windows.Point shadowLayerPos, System.Windows.Point topLayerPos, DrawingContext graphics, System.Windows.Media.Color UpdatedTextColor) {
            FormattedText mainLayer = new FormattedText(TexttoDraw, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(new System.Windows.Media.FontFamily(_model.SelectedFont), FontStyle, FontWeight, FontStretches.Normal), FontSize, new SolidColorBrush(UpdatedTextColor.ApplyOpacity(_model.Opacity)), 96) {
                TextAlignment = _model.TextAlignment
            };
            var geometry = mainLayer.BuildGeometry(new System.Windows.Point(topLayerPos.X, topLayerPos.Y));
            graphics.DrawGeometry(null, new System.Windows.Media.Pen(new SolidColorBrush(UpdatedTextColor.ApplyOpacity(_model.Opacity)), 3), geometry);
        }

        #endregion Methods
    }

}
