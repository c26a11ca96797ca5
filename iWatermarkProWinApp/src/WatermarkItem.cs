/*
 * Holds the settings of one watermark as a property bag: its type, text or graphic source, font
 * and color styling, effects, blending, placement, metadata tags, stegomark and QR code options.
 * Almost all members are auto-properties with no logic; only Rotation and Opacity clamp their
 * input, and LocationUnitToString turns the location unit into a display suffix. Nested enums give
 * the choices for blending, effect template, location unit and scale orientation. Defaults come
 * from initializers, so both constructors yield the same styling and differ only in Type.
 */
using System;
using System.Windows.Media;
using System.Windows;
using iWatermarkProWinApp.ViewModels;
using iWatermarkProWinApp.Models;

namespace iWatermarkProWinApp
{
    public class WatermarkItem
    {
        /// <summary>
        /// Members have explicit, non-sequential values, so a cast to int yields these numbers;
        /// Inverse is 99 while the rest lie between 1000 and 1017, and renumbering one changes what
        /// any int converted back means.
        /// </summary>
        public enum BlendingMode : int
        {
            Normal = 1000,
            Inverse = 99,
            Multiply = 1014,
            Screen = 1015,
            Overlay = 1016,
            ColorBurn = 1006,
            ColorDodge = 1005,
            SoftLight = 1007,
            HardLight = 1008,
            PlusDarker = 1001,
            PlusLighter = 1002,
            XOR = 1017,
            Hue = 1009,
            Saturation = 1010,
            Color = 1011,
            Luminosity = 1012,
        }

        /// <summary>
        /// Values are implicit, counting from Unknown = 0, so Emboss is 6 and Background is 21;
        /// inserting or reordering members shifts every later number.
        /// </summary>
        public enum EffectTemplates
        {
            Unknown,
            None,
            Engraved,
            Shadow,
            OutlineText,
            Undefined_5, //kept for backward compatibility with old .iWT files
            Emboss,
            Bronze,
            Silver,
            Gold,
            BlackMarble,
            RedMarble,
            GreenMarble,
            BlueMarble,
            BlueWater,
            PurpleTexture,
            YellowTexture,
            PinkTexture,
            RedTexture,
            GreenTexture,
            BlueTexture,
            Background,
        };
        /// <summary>
        /// Percentage is the first member, so a new item's LocationUnit is Percentage until set.
        /// </summary>
        public enum LocationUnits
        {
            Percentage,
            Pixel,
        };

        public enum ScaleOrientations
        {
            Actual,
            Horizontal,
            Vertical,
        };
                

        public string Name { get; set; }        
        public string WMK_GUID { get; set; }


        public string ModifiedDateTime { get; set; }


        //type of watermark, can be text or graphics
        public WatermarkTypes Type { get; set; }

        //if it is a Dropbox file        
        public bool IsDropbox { get; set; }

        /// <summary>
        /// not editable
        /// </summary>
        public bool IsReadOnly { get; set; }
        public bool IsEnabled { get; set; }

        public int GraphicsHeight { get; set; }
        public int GraphicsWidth { get; set; }
        public string FileFullyQualifiedName { get; set; }        
        public string EmbeddedGraphicsRelativePath { get; set; }
        public string Rtf { get; set; }
        public string Text { get; set; }

        //stegomark
        public string StegomarkPassword { get; set; }
        public int StegomarkEmbeddedStrength { get; set; } = 50;

        //metadata
        public bool MetaFaceAndSmilesKeywords { get; set; }
        public string MetaHeadline { get; set; }
        public string MetaObjectName { get; set; }
        public string MetaAuthorTag { get; set; }
        public string MetaCommentTag { get; set; }
        public string MetaCopyrightTag { get; set; }
        public string MetaKeywordTag { get; set; }
        public string MetaCityTag { get; set; }
        public string MetaStateTag { get; set; }
        public string MetaCountryTag { get; set; }
        public bool MetaCopyAllMetadata { get; set; }
        public bool MetaDontCopyGPS { get; set; }
        public bool MetaCopyCreationDate { get; set; }
        public bool MetaReplaceMetaData { get; set; }
        public bool MetaAppendKeywords { get; set; }

        //QRCode
        public int QRCodeError { get; set; } = 1;
        public int QRCodeScale { get; set; } = 10;

        public bool IsAutoRadius { get; set; }
        public bool IsInvertText { get; set; }
        public int RotationAngle { get; set; }
        public int ArcRadius { get; set; }
        public bool BannerVertical { get; set; }
        public bool BannerTextRotation { get; set; }
        public bool DropshadowTextOnOff { get; set; }
        public bool LinePlusTemplate { get; set; }
        public bool LineXTemplate { get; set; }
        public bool IsBold { get; set; }
        public bool IsItalic { get; set; }
        public bool IsUnderline { get; set; }
        public bool IsStrikeOut { get; set; }
        public bool hFlip_iOS { get; set; }
        public bool vFlip_iOS { get; set; }


        /// <summary>
        /// No initializer here, so it starts at Actual, the first member of ScaleOrientations.
        /// </summary>
        public ScaleOrientations ScaleOrientation { get; set; }

        //if percent, between 0 to 100
        public double ScalePercent { set; get; }

        public float TextAlignment { get; set; } = 1.0f;
        public double TextboxPadding { get; set; } = 1.0;
        public float LineVSpace { get; set; } = 25.0f;
        public float LineHSpace { get; set; } = 25.0f;
        public float LineBSpace { get; set; } = 20.0f;
        public float LineWidth { get; set; } = 20.0f;
        public Color LineColorStart { get; set; } = Colors.Yellow;
        public Color LineColorEnd { get; set; } = Colors.White;

        /// <summary>
        /// Font defaults: gray text, name LucidaGrande, size 20, normal style.
        /// </summary>
        public Color TextColor { get; set; } = Colors.Gray;
        public System.Windows.FontStyle fontStyle { get; set; } = FontStyles.Normal;
        public string FontName { get; set; } = "LucidaGrande";
        public double FontSize { get; set; } = 20;

        public Color BackgroundColor { get; set; }
        public Color BorderColor { get; set; }
        public Color ForeGroundColor { get; set; }
        public int BorderThickness { get; set; }
        public int BorderCornerRadius { get; set; }
        public int OutlineThickness { get; set; }
        public int ShadowAngle { get; set; }
        public int ShadowOffset { get; set; }
        public int ShadowBlur { get; set; }
        /// <summary>
        /// Starts at None rather than Unknown, which is the zero value.
        /// </summary>
        public EffectTemplates EffectTemplate { get; set; } = EffectTemplates.None;
        /// <summary>
        /// Normal is set explicitly because BlendingMode has no member with value 0, which an
        /// uninitialized enum property would hold.
        /// </summary>
        public BlendingMode BlendModes { get; set; } = BlendingMode.Normal;
        public WatermarkLocation.Options Position { get; set; } = WatermarkLocation.Options.TopCenter;
        
        private int _rotation = 0;
        public int Rotation
        {
            get { return _rotation; }
            // Out-of-range values are clamped, not wrapped: 400 becomes 360 and -30 becomes 0, so
            // both 0 and 360 can be stored.
            set { _rotation = (value > 360) ? 360 : ((value < 0) ? 0 : value); }
        }
        public int DropAmount { get; set; }
        public bool Outline { get; set; }        

        private int _opacity = 50;
        public int Opacity
        {
            get { return _opacity; }
            set
            {
                _opacity = value;
                // Clamps to 0..100 after storing the raw value, so 150 reads back as 100 and -5 as
                // 0; the default is 50.
                _opacity = (_opacity > 100) ? 100 : ((_opacity < 0) ? 0 : _opacity);
            }
        }

        public Color ShadowColor { get; set; } = Colors.White;
        public Color OutlineColor { get; set; } = Colors.White;        

        public bool MakeWhiteTransparent { get; set; }


        //user-defined location on the image
        /// <summary>
        /// user-defined percentage location on the image
        /// </summary>
        public LocationUnits LocationUnit { get; set; }
        public float OffsetX { get; set; }
        public float OffsetY { get; set; }

        /// <summary>
        /// A separate WPF Point beside OffsetX and OffsetY; nothing in this class links them.
        /// </summary>
        public System.Windows.Point LocationOnImage { get; set; }

        //distance of repeating in pixel
        public int RepeatToCoverGap { get; set; }
        
        /// <summary>
        /// An int kept apart from EffectTemplate; this class does not convert between the two.
        /// </summary>
        public int Effect { get; set; }
        /// <summary>
        /// The three edit-mode flags start false, so a new item is in none of the edit modes until
        /// one is set.
        /// </summary>
        public bool imageEditMode { get; set; } = false;//choose to edit a image based watermark
        public bool qrcCodeEditMode { get; set; } = false;//choose to edit a QR code based watermark
        public bool textEditMode { get; set; } = false;//choose to edit a text based watermark        

        /// <summary>
        /// Leaves Type at its default value; every other default comes from the property
        /// initializers.
        /// </summary>
        public WatermarkItem()
        {
        }

        public WatermarkItem(WatermarkTypes type)
        {
            this.Type = type;
        }


        /// <summary>
        /// Pixel units return the localized "px" string from MainWindow.main.gResx for the current
        /// thread's culture, so that branch needs the main window to exist; Percentage returns "%"
        /// with no lookup.
        /// </summary>
        public string LocationUnitToString()
        {
            if (LocationUnit == LocationUnits.Pixel)
            {
                return MainWindow.main.gResx.GetString("px",System.Threading.Thread.CurrentThread.CurrentCulture);
            }
            else
                return "%";

        }
    }
}
