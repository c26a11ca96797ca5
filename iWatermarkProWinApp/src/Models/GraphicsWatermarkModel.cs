/*
 * Holds the editable settings of a picture watermark and converts them to and from a
 * WatermarkItem. The WatermarkItem constructor copies the stored fields, reads the image file
 * named by the relative path to fill WatermarkImage and GraphicsSize, and turns the background
 * alpha into a percentage. ToWatermarkItem writes the same fields back after the base class has
 * written its own. Every property setter returns early on an unchanged value and otherwise raises
 * PropertyChanged, and BackgroundOpacity also rewrites the background brush's alpha so the two
 * stay in step.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using iWatermarkProWinApp.Utilities;
using ImageMagick;

namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// Picture watermark loaded from an embedded image file, with flip, background, border and
    /// padding options and range validation.
    /// </summary>
    public class GraphicsWatermarkModel : WatermarkCommonModel,
                                            IBorderDetailModel,
                                            IDataErrorInfo
    {
        /// <summary>
        /// Relative path of the picture, resolved through
        /// globalDefines.GetWatermarkFullyQualifiedPath when a model is built from a WatermarkItem.
        /// </summary>
        private string _embeddedGraphicsRelativePath;
        private BitmapSource _watermarkImage;
        private string _graphicsSize, _graphicsText;
        /// <summary>
        /// Percentage from 0 to 100 that is mirrored in the alpha byte of _backgroundColor rather
        /// than stored in the item on its own.
        /// </summary>
        private int _backgroundOpacity;
        private bool _isMakeWhiteTransparent,
            _isFlipHorizontaly, 
            _isFlipVertically;
        private Brush _backgroundColor, _borderColor;
        private int _borderCornerRadius, _borderThickness, _padding;

        #region Properties
        /// <summary>
        /// Setting this only stores the path and notifies; it does not reload WatermarkImage or
        /// GraphicsSize, which the WatermarkItem constructor fills by reading the file.
        /// </summary>
        public string EmbeddedGraphicsRelativePath
        {
            get => _embeddedGraphicsRelativePath;
            set
            {
                if (string.Equals(_embeddedGraphicsRelativePath, value, StringComparison.Ordinal))
                    return;
                _embeddedGraphicsRelativePath = value;
                OnPropertyChanged();
            }
        }

        public BitmapSource WatermarkImage
        {
            get => _watermarkImage;
            set
            {
                if (Equals(_watermarkImage, value)) return;
                _watermarkImage = value;
                OnPropertyChanged();
            }
        }

        public string GraphicsSize
        {
            get => _graphicsSize;
            set
            {
                if (string.Equals(_graphicsSize, value, StringComparison.Ordinal)) return;
                _graphicsSize = value;
                OnPropertyChanged();
            }
        }

        public string GraphicsText
        {
            get => _graphicsText;
            set
            {
                if (string.Equals(_graphicsText, value, StringComparison.Ordinal)) return;
                _graphicsText = value;
                OnPropertyChanged();
            }
        }

        public int BackgroundOpacity
        {
            get => _backgroundOpacity;
            set
            {
                if (_backgroundOpacity == value) return;
                // For example 50 gives alpha (50 * 255 + 99) / 100 = 128, and reloading 128 gives
                // 128 * 100 / 255 = 50.
                _backgroundOpacity = value;
                // The percentage is kept as the background colour's alpha, which ToWatermarkItem
                // saves; rounding up gives the same percentage back on reload.
                if (BackgroundColor is SolidColorBrush brush)
                    BackgroundColor = new SolidColorBrush(Color.FromArgb((byte)((value * 255 + 99) / 100), brush.Color.R, brush.Color.G, brush.Color.B));
                OnPropertyChanged();
            }
        }

        public bool IsMakeWhiteTransparent
        {
            get => _isMakeWhiteTransparent;
            set
            {
                if (_isMakeWhiteTransparent == value) return;
                _isMakeWhiteTransparent = value;
                OnPropertyChanged();
            }
        }

        public bool IsFlipHorizontaly
        {
            get => _isFlipHorizontaly;
            set
            {
                if (_isFlipHorizontaly == value) return;
                _isFlipHorizontaly = value;
                OnPropertyChanged();
            }
        }

        public bool IsFlipVertically
        {
            get => _isFlipVertically;
            set
            {
                if(_isFlipVertically == value) return;
                _isFlipVertically = value;
                OnPropertyChanged();
            }
        }

        public Brush BackgroundColor
        {
            get => _backgroundColor;
            set
            {
                // Brushes compare by reference, so the new brush built by BackgroundOpacity is
                // never equal to the old one and always raises this notification too.
                if (Equals(_backgroundColor, value)) return;
                _backgroundColor = value;
                OnPropertyChanged();
            }
        }

        public Brush BorderColor
        {
            get => _borderColor;
            set
            {
                if(Equals(_borderColor, value)) return;
                _borderColor = value;
                OnPropertyChanged();
            }
        }

        public int BorderCornerRadius
        {
            get => _borderCornerRadius;
            set
            {
                if (_borderCornerRadius == value) return;
                _borderCornerRadius = value;
                OnPropertyChanged();
            }
        }

        public int BorderThickness
        {
            get => _borderThickness;
            set
            {
                if (_borderThickness == value) return;
                _borderThickness = value;
                OnPropertyChanged();
            }
        }

        public int Padding
        {
            get => _padding;
            set
            {
                if (_padding == value) return;
                _padding = value;
                OnPropertyChanged();
            }
        }
        #endregion

        /// <summary>
        /// Protected, so outside code gets these defaults through the name constructor, which
        /// chains here and then sets the type and name.
        /// </summary>
        protected GraphicsWatermarkModel()
        {
            EmbeddedGraphicsRelativePath = string.Empty;
            GraphicsSize = string.Empty;
            // Only this constructor assigns GraphicsText; the WatermarkItem constructor leaves it
            // unset.
            GraphicsText = globalDefines.GraphicsPictureBoxText;
            // Opacity values here are percentages from 0 to 100, not bytes.
            BackgroundOpacity = 100;
            IsMakeWhiteTransparent = false;
            IsFlipHorizontaly = false;
            IsFlipVertically = false;
            SelectedScaling = WatermarkScaling.Options.Horizontal;
            // A quarter of the scale range, inside the 0 to 100 that the validator accepts.
            ScaleSize = 25;
            // Default colors must be SolidColorBrush because ToWatermarkItem casts both brushes to
            // that type.
            BackgroundColor = new SolidColorBrush(Colors.Green);
            BorderColor = new SolidColorBrush(Colors.Brown);
            BorderCornerRadius = 0;
            BorderThickness = 0;
            Padding = 0;
        }

        public GraphicsWatermarkModel(string name) : this()
        {
            // Set after this() so the defaults are in place before the type and name are assigned.
            Type = WatermarkTypes.ios_GRAPHIC;
            Name = name;
        }

        public GraphicsWatermarkModel(WatermarkItem item) : base(item)
        {
            // Must be assigned before the ImageReader below, which builds its full path from this
            // property.
            EmbeddedGraphicsRelativePath = item.EmbeddedGraphicsRelativePath;
            // Maps the 0 to 255 alpha byte to a percentage using integer division, for example
            // alpha 128 gives 50 and 255 gives 100. The colour set below keeps the alpha itself,
            // and ToWatermarkItem copies the full color including its alpha.
            BackgroundOpacity = item.BackgroundColor.A * 100 / 255;
            IsMakeWhiteTransparent = item.MakeWhiteTransparent;
            IsFlipHorizontaly = item.hFlip_iOS;
            IsFlipVertically = item.vFlip_iOS;
            // The image file is read while the model is being built, so a missing or unreadable
            // file fails the constructor.
            var imageReader = new ImageReader(globalDefines.GetWatermarkFullyQualifiedPath(EmbeddedGraphicsRelativePath));
            WatermarkImage = imageReader.getImage().ToBitmapSource();
            // Size is shown as "width x height", for example "800 x 600".
            GraphicsSize = imageReader.imgWidth + " x " + imageReader.imgHeight;
            // Assigned after BackgroundOpacity, so the item's exact alpha byte is kept rather than
            // one rebuilt from the truncated percentage.
            BackgroundColor = new SolidColorBrush(item.BackgroundColor);
            BorderColor = new SolidColorBrush(item.BorderColor);
            BorderCornerRadius = item.BorderCornerRadius;
            BorderThickness = item.BorderThickness;
            // Padding is stored in the item as a non-integer and is truncated to an int here.
            Padding = (int)item.TextboxPadding;
        }

        public override WatermarkItem ToWatermarkItem(WatermarkItem item)
        {
            // The base class fills the shared fields first, and the picture-specific fields below
            // are written over that result.
            item = base.ToWatermarkItem(item);
            item.EmbeddedGraphicsRelativePath = EmbeddedGraphicsRelativePath;
            item.MakeWhiteTransparent = IsMakeWhiteTransparent;
            item.hFlip_iOS = IsFlipHorizontaly;
            item.vFlip_iOS = IsFlipVertically;
            // Any brush that is not a SolidColorBrush makes this cast throw.
            item.BackgroundColor = ((SolidColorBrush) BackgroundColor).Color;
            item.BorderColor = ((SolidColorBrush) BorderColor).Color;
            item.BorderCornerRadius = BorderCornerRadius;
            item.BorderThickness = BorderThickness;
            // The int padding is widened back into the item's non-integer field, so a value
            // truncated on load, such as 12.7 read as 12, is saved as 12.
            item.TextboxPadding = Padding;
            return item;
        }

        #region IDataErrorInfo interface

        /// <summary>
        /// Errors are reported per property through the indexer only.
        /// </summary>
        public string Error => string.Empty;

        /// <summary>
        /// Returns an empty string for a valid value or for any property without a case, such as
        /// GraphicsText or BorderThickness, which have no range check here.
        /// </summary>
        public string this[string propertyName]
        {
            get
            {
                var validationResult = string.Empty;
                switch (propertyName)
                {
                    // Offsets may be negative; both axes allow -75 to 95.
                    case nameof(OffsetXLocation):
                        // Both bounds are inclusive, so -75 and 95 pass while -76 and 96 are
                        // rejected.
                        if (OffsetXLocation < -75 || OffsetXLocation > 95)
                        {
                            validationResult = "Must be between -75 to 95";
                        }
                        break;

                    case nameof(OffsetYLocation):
                        if(OffsetYLocation < -75 || OffsetYLocation > 95)
                        {
                            validationResult = "Must be between -75 to 95";
                        }
                        break;

                    case nameof(Opacity):
                        // Opacity here is a percentage, inclusive 0 to 100, not a 0 to 255 byte.
                        if (Opacity < 0 || Opacity > 100)
                        {
                            validationResult = "Must be between 0 to 100";
                        }
                        break;

                    case nameof(ScaleSize):
                        if (ScaleSize < 0 || ScaleSize > 100)
                        {
                            validationResult = "Must be between 0 to 100";
                        }
                        break;

                    // This matches the 0 to 359 range that the arc model clamps its rotation to.
                    case nameof(Rotation):
                        // 359 passes and 360 is rejected, so a full turn must be entered as 0.
                        if (Rotation < 0 || Rotation > 359)
                        {
                            validationResult = "Must be between 0 to 359";
                        }
                        break;

                    case nameof(Padding):
                        // The value checked is the int kept in the model, after any truncation
                        // from the item.
                        if (Padding < 0 || Padding > 100)
                        {
                            validationResult = "Must be between 0 to 100";
                        }
                        break;

                    case nameof(BackgroundOpacity):
                        // The setter has already applied this value to the brush alpha before this
                        // check reports it to the bound control.
                        if (BackgroundOpacity < 0 || BackgroundOpacity > 100)
                        {
                            validationResult = "Must be between 0 to 100";
                        }
                        break;
                }
                return validationResult;
            }
        }
        #endregion
    }
}
