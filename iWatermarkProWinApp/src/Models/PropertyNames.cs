/*
 * Holds, as string constants, the property names the models pass when they raise PropertyChanged,
 * so the code that raises a change and the code that listens for it compare against one shared
 * spelling.
 */
namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// Names of the model properties the models raise PropertyChanged for.
    /// </summary>
    public static class PropertyNames
    {
        /// <summary>
        /// nameof yields the constant's own identifier, so each value is the same text as its name.
        /// Renaming a constant therefore changes the string that is raised, and any handler still
        /// comparing against the old text stops matching.
        /// </summary>
        public const string ApplyToAllEnabled = nameof(ApplyToAllEnabled);
        public const string AppThemeBase = nameof(AppThemeBase);
        public const string CounterText = nameof(CounterText);
        public const string FileExtension = nameof(FileExtension);
        public const string FirstMessage = nameof(FirstMessage);
        public const string FontSize = nameof(FontSize);
        public const string InputPassword = nameof(InputPassword);
        public const string InputPath = nameof(InputPath);
        /// <summary>
        /// This text is shorter than the user setting IsCopyInputCreationDateToOutputFile, so it
        /// cannot be used as a key for that setting.
        /// </summary>
        public const string IsCopyInputCreationDate = nameof(IsCopyInputCreationDate);
        /// <summary>
        /// Several names, this one and IsLowerCaseExtension, IsRenameImagesEnabled and
        /// ResizeImageWithinWidth among them, have the same spelling as settings in the
        /// iWatermarkProWinApp settings class.
        /// </summary>
        public const string IsDontShowAgain = nameof(IsDontShowAgain);
        public const string IsLowerCaseExtension = nameof(IsLowerCaseExtension);
        public const string IsRenameImagesEnabled = nameof(IsRenameImagesEnabled);
        public const string IsResampleImagesResolutionEnabled = nameof(IsResampleImagesResolutionEnabled);
        public const string IsResizeImagesEnabled = nameof(IsResizeImagesEnabled);
        public const string IsUseJPEGProgressive = nameof(IsUseJPEGProgressive);
        /// <summary>
        /// Spelled as it stands, with a capital P. A listener that compares names with == treats
        /// "OutputFormatOptions" as a different name, so raisers must use this constant and not
        /// retype the text.
        /// </summary>
        public const string OutPutFormatOptions = nameof(OutPutFormatOptions);
        public const string OutputText = nameof(OutputText);
        public const string PrefixText = nameof(PrefixText);
        public const string ProcesWithCurrentSettings = nameof(ProcesWithCurrentSettings);
        public const string Quality = nameof(Quality);
        public const string RenameText = nameof(RenameText);
        public const string ResizeImageWithinHeight = nameof(ResizeImageWithinHeight);
        public const string ResizeImageWithinWidth = nameof(ResizeImageWithinWidth);
        public const string ResizingOptions = nameof(ResizingOptions);
        public const string ResizingPresets = nameof(ResizingPresets);
        public const string ResizingResampleResolutions = nameof(ResizingResampleResolutions);
        public const string SecondMessage = nameof(SecondMessage);
        public const string SelectedOutputFormat = nameof(SelectedOutputFormat);
        public const string SelectedResizingOption = nameof(SelectedResizingOption);
        public const string SelectedResizingPreset = nameof(SelectedResizingPreset);
        public const string SelectedResizingResampleResolution = nameof(SelectedResizingResampleResolution);
        public const string SelectedThemeColor = nameof(SelectedThemeColor);
        public const string SourceImage = nameof(SourceImage);
        public const string StegoPassword = nameof(StegoPassword);
        public const string StegoText = nameof(StegoText);
        public const string SuffixText = nameof(SuffixText);
        public const string ThemeColors = nameof(ThemeColors);
    }
}
