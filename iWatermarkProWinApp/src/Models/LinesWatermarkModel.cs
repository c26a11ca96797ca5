using System.Windows.Media;

namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// Plus and/or X lines across the image. The margins are percentages of half a side, see
    /// LinesWatermark.
    /// </summary>
    public class LinesWatermarkModel : WatermarkCommonModel
    {
        /// <summary>
        /// The line colour.
        /// </summary>
        public Brush BackgroundColor { get; set; }
        public int BorderMargin { get; set; }
        public int XLineMargin { get; set; }
        public int YLineMargin { get; set; }
        public int LineWidth { get; set; }
        public bool IsCrossLines { get; set; }
        public bool IsPlusLines { get; set; }

        /// <summary>
        /// A new one takes the line defaults of a new WatermarkItem and draws the X lines.
        /// </summary>
        public LinesWatermarkModel(string name) : this(new WatermarkItem(WatermarkTypes.ios_X_LINES))
        {
            Name = name;
            IsCrossLines = true;
        }

        public LinesWatermarkModel(WatermarkItem item) : base(item)
        {
            BackgroundColor = new SolidColorBrush(item.LineColorStart);
            BorderMargin = (int)item.LineBSpace;
            XLineMargin = (int)item.LineHSpace;
            YLineMargin = (int)item.LineVSpace;
            LineWidth = (int)item.LineWidth;
            IsCrossLines = item.LineXTemplate;
            IsPlusLines = item.LinePlusTemplate;
        }

        public override WatermarkItem ToWatermarkItem(WatermarkItem item)
        {
            item = base.ToWatermarkItem(item);
            item.LineColorStart = ((SolidColorBrush)BackgroundColor).Color;
            item.LineBSpace = BorderMargin;
            item.LineHSpace = XLineMargin;
            item.LineVSpace = YLineMargin;
            item.LineWidth = LineWidth;
            item.LineXTemplate = IsCrossLines;
            item.LinePlusTemplate = IsPlusLines;
            return item;
        }
    }
}
