/*
 * String constants whose values come from nameof on the constants themselves, so each value is
 * exactly the constant's identifier, and renaming a constant renames its value with it. Code that
 * raises or compares PropertyChanged names can use them in place of typed literals. The class
 * keeps no state and needs no particular call order.
 */
namespace iWatermarkProWinApp.ViewModels
{
    /// <summary>
    /// Names of the BottomPanelViewModel members it raises PropertyChanged for.
    /// </summary>
    public static class MemberName
    {
        /// <summary>
        /// The constants are in alphabetical order; a new one can go anywhere, since nothing here
        /// reads them by position.
        /// </summary>
        public const string AdjustInputFiltersCommand = nameof(AdjustInputFiltersCommand);
        public const string ChooseFolderCommand = nameof(ChooseFolderCommand);
        public const string ChooseImageCommand = nameof(ChooseImageCommand);
        public const string GetInfoCommand = nameof(GetInfoCommand);
        public const string ImageList = nameof(ImageList);
        /// <summary>
        /// The value is this identifier letter for letter, so a handler that compares against it
        /// matches only a member spelled the same way. Renaming only one side breaks the match
        /// without any compile error.
        /// </summary>
        public const string IsClearInputAferStartupAndFinishProcessing = nameof(IsClearInputAferStartupAndFinishProcessing);
        public const string IsClearInputAfterFinishProcessing = nameof(IsClearInputAfterFinishProcessing);
        public const string IsClearInputOnStartup = nameof(IsClearInputOnStartup);
        public const string IsProcessBatchEnabled = nameof(IsProcessBatchEnabled);
        public const string IsProcessingBatch = nameof(IsProcessingBatch);
        public const string IsProcessingSelection = nameof(IsProcessingSelection);
        public const string IsProcessSelectionEnabled = nameof(IsProcessSelectionEnabled);
        public const string IsRememberInput = nameof(IsRememberInput);
        public const string IsShowFilterMessage = nameof(IsShowFilterMessage);
        public const string NextImageCommand = nameof(NextImageCommand);
        public const string OnImageClickCommand = nameof(OnImageClickCommand);
        public const string OpenInputFileMenuCommand = nameof(OpenInputFileMenuCommand);
        public const string OpenOutputMenuCommand = nameof(OpenOutputMenuCommand);
        public const string PreviousImageCommand = nameof(PreviousImageCommand);
        public const string ProcessBatchBtnText = nameof(ProcessBatchBtnText);
        public const string ProcessBatchImageCommand = nameof(ProcessBatchImageCommand);
        public const string ProcessOneBtnText = nameof(ProcessOneBtnText);
        public const string ProcessOneImageCommand = nameof(ProcessOneImageCommand);
        public const string RemoveInputFilesCommand = nameof(RemoveInputFilesCommand);
        public const string SelectIndex = nameof(SelectIndex);
        public const string SetOutputFolderCommand = nameof(SetOutputFolderCommand);
        public const string ShowOutputFolderCommand = nameof(ShowOutputFolderCommand);
        public const string ShowOutputSettingsCommand = nameof(ShowOutputSettingsCommand);
        public const string ShowPhotoInfoCommand = nameof(ShowPhotoInfoCommand);
        public const string StartIndex = nameof(StartIndex);
    }
}
