using System.Windows;
using System.Windows.Media;

namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// Text watermark: the text with its &lt;tags&gt;, font, colours, drop shadow, effect and the
    /// background box with its border. Base of the arc and banner texts.
    /// </summary>
    public class TextWatermarkModel : WatermarkCommonModel, IBorderDetailModel
    {
        /// <summary>
        /// The text as the user typed it, tags included, for example "© &lt;year&gt; &lt;me&gt;".
        /// </summary>
        public string WatermarkText { get; set; }
        /// <summary>
        /// The text with its tags replaced by the values of the image at hand; the renderers draw
        /// this one and draw nothing while it is empty.
        /// </summary>
        public string WatermarkActualText { get; set; }
        public string SelectedFont { get; set; }
        public int FontSize { get; set; }
        // The renderers cast the four brushes to SolidColorBrush.
        public Brush TextColor { get; set; }
        public Brush DropshadowColor { get; set; }
        public Brush BackgroundColor { get; set; }
        public Brush BorderColor { get; set; }
        public int DropShadowAngle { get; set; }
        public int DropShadowBlur { get; set; }
        public int ShadowOffset { get; set; }
        public int BorderCornerRadius { get; set; }
        public int BorderThickness { get; set; }
        public int Padding { get; set; }
        public bool IsDropShadow { get; set; }
        /// <summary>
        /// Draws the box behind the text. The file has no key for it: a box that is off is stored
        /// as a fully transparent background colour.
        /// </summary>
        public bool IsBackgroundColor { get; set; }
        public TextEffects.Options SelectedTextEffect { get; set; }
        public TextAlignment TextAlignment { get; set; }

        public TextWatermarkModel()
        {
            WatermarkText = string.Empty;
            WatermarkActualText = string.Empty;
            SelectedFont = "Arial";
            FontSize = 10;
            TextColor = new SolidColorBrush(Colors.White);
            DropshadowColor = new SolidColorBrush(Colors.Black);
            BackgroundColor = new SolidColorBrush(Colors.Gray);
            BorderColor = new SolidColorBrush(Colors.Black);
            SelectedTextEffect = TextEffects.Options.Normal;
            TextAlignment = TextAlignment.Center;
        }

        public TextWatermarkModel(string name) : this()
        {
            Type = WatermarkTypes.ios_TEXT;
            Name = name;
        }

        public TextWatermarkModel(WatermarkItem item) : base(item)
        {
            WatermarkText = item.Text;
            WatermarkActualText = string.Empty;
            SelectedFont = item.FontName;
            FontSize = (int)item.FontSize;
            TextColor = new SolidColorBrush(item.TextColor);
            DropshadowColor = new SolidColorBrush(item.ShadowColor);
            // A box that is off is stored fully transparent; its colour comes back opaque, so
            // switching the box on again shows it.
            BackgroundColor = new SolidColorBrush(item.BackgroundColor.A > 0 ? item.BackgroundColor : Color.FromRgb(item.BackgroundColor.R, item.BackgroundColor.G, item.BackgroundColor.B));
            BorderColor = new SolidColorBrush(item.BorderColor);
            DropShadowAngle = item.ShadowAngle;
            DropShadowBlur = item.ShadowBlur;
            ShadowOffset = item.ShadowOffset;
            BorderCornerRadius = item.BorderCornerRadius;
            BorderThickness = item.BorderThickness;
            Padding = (int)item.TextboxPadding;
            IsDropShadow = item.DropshadowTextOnOff;
            IsBackgroundColor = item.BackgroundColor.A > 0;
            SelectedTextEffect = (TextEffects.Options)item.Effect;
            // The item keeps the Windows alignment number; the exporter turns it into the Mac one.
            TextAlignment = (TextAlignment)(int)item.TextAlignment;
        }

        public override WatermarkItem ToWatermarkItem(WatermarkItem item)
        {
            item = base.ToWatermarkItem(item);
            item.Text = WatermarkText;
            item.FontName = SelectedFont;
            item.FontSize = FontSize;
            item.TextColor = ((SolidColorBrush)TextColor).Color;
            item.ShadowColor = ((SolidColorBrush)DropshadowColor).Color;
            var background = ((SolidColorBrush)BackgroundColor).Color;
            item.BackgroundColor = IsBackgroundColor ? background : Color.FromArgb(0, background.R, background.G, background.B);
            item.BorderColor = ((SolidColorBrush)BorderColor).Color;
            item.ShadowAngle = DropShadowAngle;
            item.ShadowBlur = DropShadowBlur;
            item.ShadowOffset = ShadowOffset;
            item.BorderCornerRadius = BorderCornerRadius;
            item.BorderThickness = BorderThickness;
            item.TextboxPadding = Padding;
            item.DropshadowTextOnOff = IsDropShadow;
            item.Effect = (int)SelectedTextEffect;
            item.TextAlignment = (float)TextAlignment;
            return item;
        }
    }
}
