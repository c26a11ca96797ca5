/*
 * Each constant holds its own identifier as text, because nameof yields the constant's name. Code
 * can therefore pass a member name as a compile-checked string. The value always equals the
 * constant's spelling, and it matches a view-model member only while both are spelled alike.
 */
namespace iWatermarkProWinApp.ViewModels
{
    /// <summary>
    /// Names of the PhotoInfoViewModel and ProcessOutputViewModel members they raise
    /// PropertyChanged for.
    /// </summary>
    public static class Clue
    {
        public const string CloseCommand = nameof(CloseCommand);
        public const string ExploreImageFolderCommand = nameof(ExploreImageFolderCommand);
        public const string ImagePath = nameof(ImagePath);
        public const string IsRingActive = nameof(IsRingActive);
        public const string NextLeftImageCommand = nameof(NextLeftImageCommand);
        public const string NextRightImageCommand = nameof(NextRightImageCommand);
        public const string PhotoInfo = nameof(PhotoInfo);
        public const string ProcessedImage = nameof(ProcessedImage);
        public const string ProcessingText = nameof(ProcessingText);
        public const string ProcessStatus = nameof(ProcessStatus);
        public const string StatusMessage = nameof(StatusMessage);
    }
}
