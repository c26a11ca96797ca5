/*
 * Adds three commands to the border model: one to pick the border color, one to pick the
 * background color, and one to close.
 */
using System.Windows.Input;

namespace iWatermarkProWinApp.ViewModels
{
    public interface IBorderDetailViewModel : Models.IBorderDetailModel
    {
        #region Commands

        ICommand BorderColorCommand { get; set; }

        ICommand BackgroundColorCommand { get; set; }

        ICommand CloseCommand { get; set; }

        #endregion
    }
}
