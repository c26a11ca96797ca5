/*
 * Declares an empty view model that takes everything from BaseViewModel.
 */
namespace iWatermarkProWinApp.ViewModels
{
    public class BorderDetailViewModel : BaseViewModel
    {

    }

}
