using System.Windows.Media;

namespace iWatermarkProWinApp.Models
{
    public interface IBorderDetailModel
    {
        #region Public Properties

        Brush BackgroundColor { get; set; }
        Brush BorderColor { get; set; }
        int BorderCornerRadius { get; set; }
        int BorderThickness { get; set; }
        /// <summary>
        /// IsPixelMode decides which unit the sizes above are read in.
        /// </summary>
        int Padding { get; set; }

        bool IsPixelMode { get; set; }

        #endregion
    }
}
