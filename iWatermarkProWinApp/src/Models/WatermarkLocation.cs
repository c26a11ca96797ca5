/*
 * Lists the placements a watermark can take on an image, each carrying a Description text. A
 * placement is paired with a display name so lists such as the banner options can show their own
 * labels next to an option.
 */
using System.ComponentModel;

namespace iWatermarkProWinApp.Models
{
    public class WatermarkLocation
    {
        public enum Options
        {
            /// <summary>
            /// RepeatToCover is -1, so TopLeft is 0 and the nine grid positions run 0–8 row by row.
            /// The three centre-column entries have an x offset that does not apply, and the three
            /// centre-row entries have a y offset that does not apply.
            /// </summary>
            [Description("Tile To Cover Image")]
            RepeatToCover=-1,
            [Description("Top Left")]
            TopLeft, 
            [Description("Top Center (x offset disabled)")]
            TopCenter, 
            [Description("Top Right")]
            TopRight, 
            [Description("Center Left (y offset disabled)")]
            CenterLeft, 
            [Description("Center Center (x & y offset disabled)")]
            CenterCenter,
            [Description("Center Right(y offset disabled)")]
            CenterRight,
            [Description("Bottom Left")]
            BottomLeft,
            [Description("Bottom Center(x offset disabled)")]
            BottomCenter,
            [Description("Bottom Right")]
            BottomRight

        }

        public string Name { set; get; }
        public Options Option { get; set; }

        public WatermarkLocation(string name, Options option)
        {
            Name = name;
            Option = option;
        }
    }
}
