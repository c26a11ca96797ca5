using iWatermarkProWinApp.Models;

namespace iWatermarkProWinApp
{
    public partial class TextWatermark
    {
        /// <summary>
        /// The text counterpart of GraphicsWatermark.GetScaleFactor: the factor that makes the
        /// text box (the text at the current FontSize plus padding and border on both sides) span
        /// ScaleSize percent of the image width (Horizontal) or height (Vertical). For example a
        /// 1000 px wide image, a 180 px text with 10 px padding and ScaleSize 50 gives
        /// 1000 / 200 * 50 / 100 = 2.5. Without scaling the size is kept (1).
        /// </summary>
        protected double GetScaleFactor()
        {
            var textSize = MeasureString(_model.WatermarkActualText);
            double frame = _model.Padding * 2 + _model.BorderThickness * 2;
            switch (_model.SelectedScaling)
            {
                case WatermarkScaling.Options.Horizontal:
                    return SourceImage.Width / (textSize.Width + frame) * _model.ScaleSize / 100.0;
                case WatermarkScaling.Options.Vertical:
                    return SourceImage.Height / (textSize.Height + frame) * _model.ScaleSize / 100.0;
                default:
                    return 1;
            }
        }
    }
}
