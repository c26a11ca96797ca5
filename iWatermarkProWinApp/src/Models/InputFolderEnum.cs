namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// The inputFolderSettingEnum values (bottom panel input options) that clear the input list
    /// once processing has finished.
    /// </summary>
    public enum InputFolderEnum
    {
        ImagesDrag = 4,
        MyPicturesLibrary = 6
    }
}
