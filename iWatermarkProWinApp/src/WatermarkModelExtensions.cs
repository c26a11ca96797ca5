using System.Windows.Media.Imaging;
using iWatermarkProWinApp.Models;

namespace iWatermarkProWinApp
{
    /// <summary>
    /// What the runs and the editor preview call on a watermark: its model from a parsed file,
    /// its drawing on an image and its vertical offset.
    /// </summary>
    public static class WatermarkModelExtensions
    {
        /// <summary>
        /// Builds the model of the item's kind; null for a kind that has no model (vector,
        /// border, EXIF tags...).
        /// </summary>
        public static IWatermarkBaseModel CreateNewWatermarkModel(this WatermarkItem item)
        {
            switch (item.Type)
            {
                case WatermarkTypes.ios_TEXT:
                    return new TextWatermarkModel(item);
                case WatermarkTypes.ios_ARC_TEXT:
                    return new ArcTextWatermarkModel(item);
                case WatermarkTypes.ios_BANNER_TEXT:
                    return new BannerWatermarkModel(item);
                case WatermarkTypes.ios_GRAPHIC:
                    return new GraphicsWatermarkModel(item);
                case WatermarkTypes.ios_QR_CODE:
                    return new QRCodeWatermarkModel(item);
                case WatermarkTypes.ios_X_LINES:
                    return new LinesWatermarkModel(item);
                case WatermarkTypes.ios_HIDDENStego:
                    return new StegomarkWatermarkModel(item);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Draws the watermark with the renderer of its kind, as ShowWatermarkInEditor picks it.
        /// Text kinds draw WatermarkActualText, so the caller resolves the tags first. A stegomark
        /// is embedded after the image is saved, so it, like an unknown kind, returns the image
        /// unchanged.
        /// </summary>
        public static BitmapSource ApplyWaterMark(this IWatermarkBaseModel model, BitmapSource sourceImage, string sourcePath)
        {
            switch (model.Type)
            {
                case WatermarkTypes.ios_TEXT:
                    return new TextWatermark((TextWatermarkModel)model).DrawWatermark(sourceImage);
                case WatermarkTypes.ios_ARC_TEXT:
                    return new ArcTextWatermark((ArcTextWatermarkModel)model).DrawWatermark(sourceImage);
                case WatermarkTypes.ios_BANNER_TEXT:
                    return new BannerWatermark((BannerWatermarkModel)model).DrawWatermark(sourceImage);
                case WatermarkTypes.ios_GRAPHIC:
                    return new GraphicsWatermark((GraphicsWatermarkModel)model).DrawWatermark(sourceImage);
                case WatermarkTypes.ios_QR_CODE:
                    return new QRCodeWatermark((QRCodeWatermarkModel)model).DrawWatermark(sourceImage);
                case WatermarkTypes.ios_X_LINES:
                    return new LinesWatermark((LinesWatermarkModel)model).DrawWatermark(sourceImage);
                default:
                    return sourceImage;
            }
        }

        /// <summary>
        /// The model's OffsetYLocation (negative: the image is first extended); 0 for a model
        /// without placement.
        /// </summary>
        public static int GetOffsetYLocation(this IWatermarkBaseModel model)
        {
            return (model as IWatermarkCommonModel)?.OffsetYLocation ?? 0;
        }
    }
}
