/*
 * Pairs a settable base watermark model with a command for saving the watermark.
 */
using iWatermarkProWinApp.Models;
using System.Windows.Input;

namespace iWatermarkProWinApp.ViewModels
{
    public interface IWatermarkBaseViewModel
    {
        IWatermarkBaseModel Model { get; set; }

        #region Commands

        ICommand SaveWatermarkCommand { get; set; }

        #endregion
    }
}
