namespace iWatermarkProWinApp.ViewModels
{
    /// <summary>
    /// View model of BlenderDetailPage, a copy of BorderDetailPage that nothing opens and whose
    /// window edits nothing yet, so it asks for no members.
    /// </summary>
    public interface IBlenderDetailViewModel
    {
    }
}
