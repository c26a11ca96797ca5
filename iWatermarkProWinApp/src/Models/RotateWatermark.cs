/*
 * Pairs a display name with a rotation choice for a list of watermark rotations. Each Options
 * value equals its angle in degrees, so (int)Option gives 0, 90, 180 or 270.
 */
namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// Represents "Rotate Watermark" values.
    /// </summary>
    public class RotateWatermark
    {
        public string Name { get; set; }
        public Options Option { get; set; }

        public RotateWatermark(string name, Options option)
        {
            Name = name;
            Option = option;
        }

        public enum Options
        {
            ZeroDegree = 0,
            NintyDegree = 90,
            OneEightyDegree = 180,
            TwoSeventyDegree = 270,
        }
    }
}
