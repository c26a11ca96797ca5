using System.Collections.Generic;
using iWatermarkProWinApp.Models;

namespace iWatermarkProWinApp
{
    partial class IWKExporter
    {
        /// <summary>
        /// The HTML description stored under EmbeddedHTMLSummary, shown by the Mac app: the
        /// watermark's name in bold, then each text item in its font and colour and each other
        /// item by its kind.
        /// </summary>
        private string GetEmbeddedHTMLSummary(List<WatermarkItem> watermarksList, IWatermarkBaseModel wm)
        {
            string summary = ToHTMLMetaTag("html") + ToHTMLMetaTag("body") + ToHTMLMetaTag("b") + wm.Name + ToHTMLMetaTag("b", true);
            foreach (WatermarkItem item in watermarksList)
            {
                if (item.Type == WatermarkTypes.ios_TEXT || item.Type == WatermarkTypes.ios_ARC_TEXT || item.Type == WatermarkTypes.ios_BANNER_TEXT)
                {
                    summary += ConvertTEXTtoHTML(item);
                }
                else
                {
                    summary += ToHTMLMetaTag("p") + item.Type + ToHTMLMetaTag("p", true);
                }
            }
            return summary + ToHTMLMetaTag("body", true) + ToHTMLMetaTag("html", true);
        }
    }
}
