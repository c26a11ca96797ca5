/*
 * Pairs a display name with one of three scaling options, Actual, Horizontal or Vertical, in the
 * same shape as WatermarkLocation.
 */
namespace iWatermarkProWinApp.Models
{
    public class WatermarkScaling
    {
        public enum Options
        {
            Actual, Horizontal, Vertical
        }

        public string Name { get; set; }
        public Options Option { get; set; }

        public WatermarkScaling(string name, Options option)
        {
            Name = name;
            Option = option;
        }

    }
}
