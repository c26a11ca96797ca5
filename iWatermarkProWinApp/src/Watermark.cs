/*
 * Works out where a watermark box sits on the source image, for the watermark kinds built on this
 * class. A subclass sets SourceImage, WatermarkWidth/Height and OffsetX/OffsetY, then calls
 * WatermarkImageLocation. That call stores the box's top-left corner in Location, which the
 * drawing calls after it read. The result depends on all of these values, so they must be set
 * before the call. DrawWatermark is each kind's entry point.
 */
using iWatermarkProWinApp.Models;
using System.Windows;
using System.Windows.Media.Imaging;
using Point = System.Windows.Point;

namespace iWatermarkProWinApp
{
    /// <summary>
    /// Base for the watermark kinds. Holds the source image, the watermark size and the offsets,
    /// and works out where the watermark goes.
    /// </summary>
    public abstract class Watermark
    {

        #region Properties

        /// <summary>
        /// Written only by WatermarkImageLocation, so it keeps the previous placement until that
        /// method runs again.
        /// </summary>
        protected Point Location { get; set; }
        protected BitmapSource SourceImage { get; set; }
        /// <summary>
        /// Float, so the int tile coordinates that TextWatermark assigns in RepeatToCover convert
        /// to it implicitly.
        /// </summary>
        protected float OffsetX { get; set; }
        protected float OffsetY { get; set; }
        protected double WatermarkWidth { get; set; }
        protected double WatermarkHeight { get; set; }

        /// <summary>
        /// Typed as the base interface. Placement casts it to IWatermarkCommonModel, and
        /// TextWatermark casts it to TextWatermarkModel.
        /// </summary>
        protected IWatermarkBaseModel Model { get; set; }
        #endregion Properties

        #region Contructor
        protected Watermark()
        {
            WatermarkWidth = 0;
            WatermarkHeight = 0;
        }
        #endregion constructor

        #region Methods
        public abstract BitmapSource DrawWatermark(BitmapSource sourceImage);

        /// <summary>
        /// Places a WatermarkWidth x WatermarkHeight box by SelectedLocation. Offsets are measured
        /// inward from the anchored edges and are ignored on centred axes. Image width 1000,
        /// watermark 200, OffsetX 20, TopRight: left is 780. Model must implement
        /// IWatermarkCommonModel. A location not listed leaves (0, 0).
        /// </summary>
        protected Point WatermarkImageLocation()
        {
            // Width and Height are in device-independent units, the same units the subclass draws
            // the source image in, so placement follows the drawing rather than the pixel count.
            var sourceImgWidth = SourceImage.Width;
            var sourceImgHeight = SourceImage.Height;

           var iwmcommonModel = Model as IWatermarkCommonModel;
            var watermarkWidth = WatermarkWidth;
            var watermarkHeight = WatermarkHeight;

            double left = 0, top = 0;
            switch (iwmcommonModel.SelectedLocation)
            {
                case WatermarkLocation.Options.TopLeft:
                case WatermarkLocation.Options.RepeatToCover:
                    left = OffsetX;
                    top = OffsetY;
                    break;
                case WatermarkLocation.Options.TopCenter:
                    top = OffsetY;
                    // Centring: image width 1000 and watermark 200 give left 400. A watermark
                    // wider than the image gives a negative left, so it overhangs both sides
                    // equally.
                    left = (sourceImgWidth - watermarkWidth) / 2;
                    break;
                case WatermarkLocation.Options.TopRight:
                    top = OffsetY;
                    left = (sourceImgWidth - watermarkWidth) - OffsetX;
                    break;
                case WatermarkLocation.Options.CenterLeft:
                    top = ((sourceImgHeight - watermarkHeight) / 2);
                    left = (OffsetX);
                    break;
                case WatermarkLocation.Options.CenterCenter:
                    top = ((sourceImgHeight - watermarkHeight) / 2);
                    left = ((sourceImgWidth - watermarkWidth) / 2);
                    break;
                case WatermarkLocation.Options.CenterRight:
                    top = ((sourceImgHeight - watermarkHeight) / 2);
                    left = (sourceImgWidth - watermarkWidth) - OffsetX;
                    break;
                case WatermarkLocation.Options.BottomLeft:
                    // Image height 800, watermark 60 and OffsetY 10 give top 730.
                    top = (sourceImgHeight - watermarkHeight) - OffsetY;
                    left = (OffsetX);
                    break;
                case WatermarkLocation.Options.BottomCenter:
                    top = (sourceImgHeight - watermarkHeight) - OffsetY;
                    left = ((sourceImgWidth - watermarkWidth) / 2);
                    break;
                case WatermarkLocation.Options.BottomRight:
                    top = (sourceImgHeight - watermarkHeight) - OffsetY;
                    left = (sourceImgWidth - watermarkWidth) - OffsetX;
                    break;
            }

            // Truncated to whole units.
            Location = new Point((int)left, (int)top);
            return Location;
        }

        #endregion methods
    }
}
