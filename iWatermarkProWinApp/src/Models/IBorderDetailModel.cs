/*
 * Declares the settable look of a border: background and border brushes, corner radius, thickness,
 * padding and a pixel-mode flag.
 */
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
        int Padding { get; set; }

        bool IsPixelMode { get; set; }

        #endregion
    }
}
