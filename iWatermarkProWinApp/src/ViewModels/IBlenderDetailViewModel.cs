namespace iWatermarkProWinApp.ViewModels
{
    /// <summary>
    /// View model interface of BlenderDetailPage; declares no members.
    /// </summary>
    public interface IBlenderDetailViewModel
    {
    }
}
