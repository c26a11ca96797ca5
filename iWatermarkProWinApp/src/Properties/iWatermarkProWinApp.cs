/*
 * Exposes each persisted user setting as a typed property over ApplicationSettingsBase's string
 * indexer, with one shared instance reached through Default. Each getter looks the setting up by a
 * key equal to the property's own name and unboxes the stored object to the declared type. Each
 * setter stores the boxed value under the same key. When nothing is stored for a setting, its
 * DefaultSettingValue text is converted to the property type the first time it is read. No setter
 * checks ranges or formats, so every int and string is accepted as given.
 */
using System;
using System.Configuration;

namespace iWatermarkProWinApp.Properties
{
    /// <summary>
    /// The user settings of the app, in the form the Visual Studio settings designer generates
    /// (the class takes its name from the settings file). Every setting is user-scoped and kept by
    /// LocalFileSettingsProvider in the user's user.config; Save() writes the changed values.
    /// Defaults are those the panels' reset-to-default handlers and globalDefines use.
    /// </summary>
    public sealed partial class iWatermarkProWinApp : ApplicationSettingsBase
    {
        /// <summary>
        /// Created once by the static initializer. Synchronized marks this same instance as
        /// synchronized, so the base class locks around access to its values; the cast succeeds
        /// because the instance passed in is the one returned.
        /// </summary>
        private static iWatermarkProWinApp defaultInstance = (iWatermarkProWinApp)Synchronized(new iWatermarkProWinApp());

        /// <summary>
        /// Every caller gets this one instance, so a value set anywhere is visible everywhere in
        /// the process, and one Save() writes every pending change.
        /// </summary>
        public static iWatermarkProWinApp Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The indexer key must equal the property name, AppHeigth spelled as it stands, because
        /// the base class registers each setting under its property name; a key that differs makes
        /// the indexer throw SettingsPropertyNotFoundException. Renaming the property also renames
        /// the stored entry, so a value saved under the old name is no longer read.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("768")]
        public int AppHeigth { get { return (int)this["AppHeigth"]; } set { this["AppHeigth"] = value; } }
        /// <summary>
        /// Bool defaults are parsed from the text "True" or "False". The (bool) unbox needs the
        /// stored object to be a bool, which holds because the base class converts stored text to
        /// the property type.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ApplyWatermarkInEditor { get { return (bool)this["ApplyWatermarkInEditor"]; } set { this["ApplyWatermarkInEditor"] = value; } }
        [UserScopedSetting, DefaultSettingValue("iWatermark Pro 2")]
        public string AppName { get { return (string)this["AppName"]; } set { this["AppName"] = value; } }
        /// <summary>
        /// The default window is 1024 by 768, the same pair as ResizeImageWithinWidth and
        /// ResizeImageWithinHeight. The two pairs are separate settings, so changing one leaves the
        /// other as it was.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("1024")]
        public int AppWidth { get { return (int)this["AppWidth"]; } set { this["AppWidth"] = value; } }
        /// <summary>
        /// The checkBox and comboBox settings take their names from controls, but the names are
        /// only storage keys; what can be stored is fixed by each property's type, not by the
        /// control.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool checkBoxAllowExtendImage { get { return (bool)this["checkBoxAllowExtendImage"]; } set { this["checkBoxAllowExtendImage"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool checkBoxBlackWhite { get { return (bool)this["checkBoxBlackWhite"]; } set { this["checkBoxBlackWhite"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool checkBoxFaceBalance { get { return (bool)this["checkBoxFaceBalance"]; } set { this["checkBoxFaceBalance"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool checkBoxHighLight { get { return (bool)this["checkBoxHighLight"]; } set { this["checkBoxHighLight"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool checkBoxJPEGFiles { get { return (bool)this["checkBoxJPEGFiles"]; } set { this["checkBoxJPEGFiles"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool checkBoxRedEye { get { return (bool)this["checkBoxRedEye"]; } set { this["checkBoxRedEye"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool checkBoxSapiaTone { get { return (bool)this["checkBoxSapiaTone"]; } set { this["checkBoxSapiaTone"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool checkBoxSeparateFolderThumbnails { get { return (bool)this["checkBoxSeparateFolderThumbnails"]; } set { this["checkBoxSeparateFolderThumbnails"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool checkBoxStegoApplyToAll { get { return (bool)this["checkBoxStegoApplyToAll"]; } set { this["checkBoxStegoApplyToAll"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool checkBoxToneCurve { get { return (bool)this["checkBoxToneCurve"]; } set { this["checkBoxToneCurve"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool checkBoxVibrance { get { return (bool)this["checkBoxVibrance"]; } set { this["checkBoxVibrance"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string ColorDialogCustomColors { get { return (string)this["ColorDialogCustomColors"]; } set { this["ColorDialogCustomColors"] = value; } }
        /// <summary>
        /// The option text and its index in comboBoxSizingOptionSelectedIndex are two separate
        /// settings. Nothing in this class keeps them in step, so code that changes one should
        /// write the other too.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Fit Width and Height in Box")]
        public string comboBoxSizingOption { get { return (string)this["comboBoxSizingOption"]; } set { this["comboBoxSizingOption"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")]
        public int comboBoxSizingOptionSelectedIndex { get { return (int)this["comboBoxSizingOptionSelectedIndex"]; } set { this["comboBoxSizingOptionSelectedIndex"] = value; } }
        [UserScopedSetting, DefaultSettingValue("JPEG")]
        public string comboBoxThumbnailFormat { get { return (string)this["comboBoxThumbnailFormat"]; } set { this["comboBoxThumbnailFormat"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string Company { get { return (string)this["Company"]; } set { this["Company"] = value; } }
        /// <summary>
        /// Defaults to 1. Zero or negative values are stored as given, since nothing here checks
        /// the range.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("1")]
        public int CounterStart { get { return (int)this["CounterStart"]; } set { this["CounterStart"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string currentWorkingDirectory { get { return (string)this["currentWorkingDirectory"]; } set { this["currentWorkingDirectory"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string DateTimeFormat { get { return (string)this["DateTimeFormat"]; } set { this["DateTimeFormat"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string Email { get { return (string)this["Email"]; } set { this["Email"] = value; } }
        /// <summary>
        /// The EXIF import and export dialogs each keep a plain int file type, default 1, and a
        /// last path, default empty. The import pair and the export pair are separate settings.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("1")]
        public int EXIFExportDialogLastFileType { get { return (int)this["EXIFExportDialogLastFileType"]; } set { this["EXIFExportDialogLastFileType"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string EXIFExportDialogLastPath { get { return (string)this["EXIFExportDialogLastPath"]; } set { this["EXIFExportDialogLastPath"] = value; } }
        [UserScopedSetting, DefaultSettingValue("1")]
        public int EXIFImportDialogLastFileType { get { return (int)this["EXIFImportDialogLastFileType"]; } set { this["EXIFImportDialogLastFileType"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string EXIFImportDialogLastPath { get { return (string)this["EXIFImportDialogLastPath"]; } set { this["EXIFImportDialogLastPath"] = value; } }
        /// <summary>
        /// The default pattern joins four bracketed tokens, with only a literal dot before the
        /// extension token. How the tokens are expanded is decided where the pattern is read.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("[Prefix][Counter][File_Name].[FileExt]")]
        public string FileNamePattern { get { return (string)this["FileNamePattern"]; } set { this["FileNamePattern"] = value; } }
        /// <summary>
        /// The name filter text defaults to DSC. It is kept even while isFileNameContains is false,
        /// so switching the filter back on brings back the last text.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("DSC")]
        public string filesNameContains { get { return (string)this["filesNameContains"]; } set { this["filesNameContains"] = value; } }
        /// <summary>
        /// filterFileSize, largerFilesSize and smallerFilesSize are plain ints. No unit and no
        /// order between them is enforced here, so the larger and smaller limits may be stored in
        /// either order.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("1")]
        public int filterFileSize { get { return (int)this["filterFileSize"]; } set { this["filterFileSize"] = value; } }
        /// <summary>
        /// The default text parses to DateTime.MinValue, so a stored value equal to
        /// DateTime.MinValue cannot be told apart from a setting that was never written.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0001-01-01T00:00:00")]
        public DateTime FirstRunDateTime { get { return (DateTime)this["FirstRunDateTime"]; } set { this["FirstRunDateTime"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string FirstRunVersion { get { return (string)this["FirstRunVersion"]; } set { this["FirstRunVersion"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string ICCProfileCMYK { get { return (string)this["ICCProfileCMYK"]; } set { this["ICCProfileCMYK"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Gray")]
        public string ICCProfileGray { get { return (string)this["ICCProfileGray"]; } set { this["ICCProfileGray"] = value; } }
        [UserScopedSetting, DefaultSettingValue("sRGB")]
        public string ICCProfileRGB { get { return (string)this["ICCProfileRGB"]; } set { this["ICCProfileRGB"] = value; } }
        /// <summary>
        /// The whole input list is held in one string setting rather than a collection. How its
        /// entries are joined is decided by the code that writes it.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string inputFilesFoldersCollection { get { return (string)this["inputFilesFoldersCollection"]; } set { this["inputFilesFoldersCollection"] = value; } }
        /// <summary>
        /// Stored as an int with default 1, so callers cast to and from their own enum. An int with
        /// no matching member still loads without error.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("1")]
        public int inputFolderSettingEnum { get { return (int)this["inputFolderSettingEnum"]; } set { this["inputFolderSettingEnum"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string InstanceID { get { return (string)this["InstanceID"]; } set { this["InstanceID"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")]
        public int IPTCXMPMetadataRange { get { return (int)this["IPTCXMPMetadataRange"]; } set { this["IPTCXMPMetadataRange"] = value; } }
        /// <summary>
        /// Activation and the license and registration strings further down are ordinary user
        /// settings, saved next to the rest, with false or empty text as their defaults.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsActivated { get { return (bool)this["IsActivated"]; } set { this["IsActivated"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsAddDefinedProfile { get { return (bool)this["IsAddDefinedProfile"]; } set { this["IsAddDefinedProfile"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsAddIPTCandXMPMetadataInformation { get { return (bool)this["IsAddIPTCandXMPMetadataInformation"]; } set { this["IsAddIPTCandXMPMetadataInformation"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsAddNonDefinedProfile { get { return (bool)this["IsAddNonDefinedProfile"]; } set { this["IsAddNonDefinedProfile"] = value; } }
        /// <summary>
        /// ImageReader.updateMetaDataOutput reads flags of the names IsAppendKeywords,
        /// IsCopyMetadataFromInputtoOutputFiles and IsRemoveGPSData through PersistentProps when it
        /// builds an output file's metadata.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsAppendKeywords { get { return (bool)this["IsAppendKeywords"]; } set { this["IsAppendKeywords"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsApplyColorProfileToEditor { get { return (bool)this["IsApplyColorProfileToEditor"]; } set { this["IsApplyColorProfileToEditor"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsCopyInputCreationDateToOutputFile { get { return (bool)this["IsCopyInputCreationDateToOutputFile"]; } set { this["IsCopyInputCreationDateToOutputFile"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsCopyMetadataFromInputtoOutputFiles { get { return (bool)this["IsCopyMetadataFromInputtoOutputFiles"]; } set { this["IsCopyMetadataFromInputtoOutputFiles"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsCreateThumbnailsEnabled { get { return (bool)this["IsCreateThumbnailsEnabled"]; } set { this["IsCreateThumbnailsEnabled"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsDontShowAgain { get { return (bool)this["IsDontShowAgain"]; } set { this["IsDontShowAgain"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsEditorOptionPixel { get { return (bool)this["IsEditorOptionPixel"]; } set { this["IsEditorOptionPixel"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsEditorsLog { get { return (bool)this["IsEditorsLog"]; } set { this["IsEditorsLog"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsFastParallelProcesing { get { return (bool)this["IsFastParallelProcesing"]; } set { this["IsFastParallelProcesing"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool isFileNameContains { get { return (bool)this["isFileNameContains"]; } set { this["isFileNameContains"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsFilteringLog { get { return (bool)this["IsFilteringLog"]; } set { this["IsFilteringLog"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsFilterOnImageFilesEnabled { get { return (bool)this["IsFilterOnImageFilesEnabled"]; } set { this["IsFilterOnImageFilesEnabled"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsForNorbeTorSite { get { return (bool)this["IsForNorbeTorSite"]; } set { this["IsForNorbeTorSite"] = value; } }
        /// <summary>
        /// The Is…Log flags all default to false. ImageReader passes the IsGeneralLog flag, read
        /// through PersistentProps, with the message it logs when a file yields no metadata.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsGeneralLog { get { return (bool)this["IsGeneralLog"]; } set { this["IsGeneralLog"] = value; } }
        /// <summary>
        /// The per-format filter flags for GIF, HEIC, JPEG, PNG, PSD, RAW, TIFF, WebP and other all
        /// default to true. Each flag is independent, and nothing here prevents all of them from
        /// being switched off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool isGIFFilterEnabled { get { return (bool)this["isGIFFilterEnabled"]; } set { this["isGIFFilterEnabled"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool isHEICFilterEnabled { get { return (bool)this["isHEICFilterEnabled"]; } set { this["isHEICFilterEnabled"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsIPTCLog { get { return (bool)this["IsIPTCLog"]; } set { this["IsIPTCLog"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool isJPEGFilterEnabled { get { return (bool)this["isJPEGFilterEnabled"]; } set { this["isJPEGFilterEnabled"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool isKeywordFilterEnabled { get { return (bool)this["isKeywordFilterEnabled"]; } set { this["isKeywordFilterEnabled"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool isLargerFilesEnabled { get { return (bool)this["isLargerFilesEnabled"]; } set { this["isLargerFilesEnabled"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsLoadPreferenceLog { get { return (bool)this["IsLoadPreferenceLog"]; } set { this["IsLoadPreferenceLog"] = value; } }
        /// <summary>
        /// IsLowerCaseExtension is a switch, while LowercaseExtension is a separate text setting
        /// with default jpeg. The two names differ only in prefix and case, so check which one a
        /// binding uses.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsLowerCaseExtension { get { return (bool)this["IsLowerCaseExtension"]; } set { this["IsLowerCaseExtension"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool isMetadataFilterEnabled { get { return (bool)this["isMetadataFilterEnabled"]; } set { this["isMetadataFilterEnabled"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool isOtherFilterEnabled { get { return (bool)this["isOtherFilterEnabled"]; } set { this["isOtherFilterEnabled"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsOutputAutomatic { get { return (bool)this["IsOutputAutomatic"]; } set { this["IsOutputAutomatic"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool isPNGFilterEnabled { get { return (bool)this["isPNGFilterEnabled"]; } set { this["isPNGFilterEnabled"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsProfilingLog { get { return (bool)this["IsProfilingLog"]; } set { this["IsProfilingLog"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool isPSDFilterEnabled { get { return (bool)this["isPSDFilterEnabled"]; } set { this["isPSDFilterEnabled"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool isRAWFilterEnabled { get { return (bool)this["isRAWFilterEnabled"]; } set { this["isRAWFilterEnabled"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsRemoveGPSData { get { return (bool)this["IsRemoveGPSData"]; } set { this["IsRemoveGPSData"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsRenameImagesEnabled { get { return (bool)this["IsRenameImagesEnabled"]; } set { this["IsRenameImagesEnabled"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsResampleImagesResolutionEnabled { get { return (bool)this["IsResampleImagesResolutionEnabled"]; } set { this["IsResampleImagesResolutionEnabled"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsResizeImagesEnabled { get { return (bool)this["IsResizeImagesEnabled"]; } set { this["IsResizeImagesEnabled"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsSaveBackupFiles { get { return (bool)this["IsSaveBackupFiles"]; } set { this["IsSaveBackupFiles"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsScanningLog { get { return (bool)this["IsScanningLog"]; } set { this["IsScanningLog"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsSharpenImage { get { return (bool)this["IsSharpenImage"]; } set { this["IsSharpenImage"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool isSmallerFilesEnabled { get { return (bool)this["isSmallerFilesEnabled"]; } set { this["isSmallerFilesEnabled"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool isTIFFFilterEnabled { get { return (bool)this["isTIFFFilterEnabled"]; } set { this["isTIFFFilterEnabled"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IsUseJPEGProgressive { get { return (bool)this["IsUseJPEGProgressive"]; } set { this["IsUseJPEGProgressive"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsWatermarkLayoutLog { get { return (bool)this["IsWatermarkLayoutLog"]; } set { this["IsWatermarkLayoutLog"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool isWebPFilterEnabled { get { return (bool)this["isWebPFilterEnabled"]; } set { this["isWebPFilterEnabled"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsWritingFilesLog { get { return (bool)this["IsWritingFilesLog"]; } set { this["IsWritingFilesLog"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsWritingPreferenceLog { get { return (bool)this["IsWritingPreferenceLog"]; } set { this["IsWritingPreferenceLog"] = value; } }
        /// <summary>
        /// The default keywords are one comma-separated string, and the list is always stored as
        /// text rather than as a collection.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("People,Portrait")]
        public string keywords { get { return (string)this["keywords"]; } set { this["keywords"] = value; } }
        [UserScopedSetting, DefaultSettingValue("2048")]
        public int largerFilesSize { get { return (int)this["largerFilesSize"]; } set { this["largerFilesSize"] = value; } }
        /// <summary>
        /// The Lemon and Licensee name, email and key strings are separate settings that all
        /// default to empty. This class keeps no link between the two groups.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string LemonEmailAddress { get { return (string)this["LemonEmailAddress"]; } set { this["LemonEmailAddress"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string LemonFullName { get { return (string)this["LemonFullName"]; } set { this["LemonFullName"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string LemonRegisterationKey { get { return (string)this["LemonRegisterationKey"]; } set { this["LemonRegisterationKey"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string LicenseeEmail { get { return (string)this["LicenseeEmail"]; } set { this["LicenseeEmail"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string LicenseeFullName { get { return (string)this["LicenseeFullName"]; } set { this["LicenseeFullName"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string LicenseRegistrationKey { get { return (string)this["LicenseRegistrationKey"]; } set { this["LicenseRegistrationKey"] = value; } }
        [UserScopedSetting, DefaultSettingValue("jpeg")]
        public string LowercaseExtension { get { return (string)this["LowercaseExtension"]; } set { this["LowercaseExtension"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Comments")]
        public string metadata { get { return (string)this["metadata"]; } set { this["metadata"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string Name { get { return (string)this["Name"]; } set { this["Name"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string OrderID { get { return (string)this["OrderID"]; } set { this["OrderID"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string outputFolderPath { get { return (string)this["outputFolderPath"]; } set { this["outputFolderPath"] = value; } }
        /// <summary>
        /// outputFolderStructure defaults to 11 and outputStructure to 0. Despite their similar
        /// names they are separate settings.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("11")]
        public int outputFolderStructure { get { return (int)this["outputFolderStructure"]; } set { this["outputFolderStructure"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")]
        public int outputImageFormat { get { return (int)this["outputImageFormat"]; } set { this["outputImageFormat"] = value; } }
        /// <summary>
        /// OutputImageQuality and trackBarThumbnailQuality both default to 65 but are independent
        /// settings. No upper or lower bound is enforced here.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("65")]
        public int OutputImageQuality { get { return (int)this["OutputImageQuality"]; } set { this["OutputImageQuality"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")]
        public int outputIntensity { get { return (int)this["outputIntensity"]; } set { this["outputIntensity"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")]
        public int outputPixels { get { return (int)this["outputPixels"]; } set { this["outputPixels"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")]
        public int outputStructure { get { return (int)this["outputStructure"]; } set { this["outputStructure"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")]
        public int outputTo { get { return (int)this["outputTo"]; } set { this["outputTo"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string Phone { get { return (string)this["Phone"]; } set { this["Phone"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string Prefix { get { return (string)this["Prefix"]; } set { this["Prefix"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string RenewsAt { get { return (string)this["RenewsAt"]; } set { this["RenewsAt"] = value; } }
        /// <summary>
        /// ResizeImageWithinHeight and ResizeImageWithinWidth have the same text as the
        /// PropertyNames constants of those names, so a single string serves both as the setting
        /// key and as the change name.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("768")]
        public int ResizeImageWithinHeight { get { return (int)this["ResizeImageWithinHeight"]; } set { this["ResizeImageWithinHeight"] = value; } }
        [UserScopedSetting, DefaultSettingValue("1024")]
        public int ResizeImageWithinWidth { get { return (int)this["ResizeImageWithinWidth"]; } set { this["ResizeImageWithinWidth"] = value; } }
        /// <summary>
        /// The preset name, default Other, and the resample resolution, default 96, are stored
        /// separately, and this class does not keep them consistent with each other.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Other")]
        public string resizingPresetResolutionName { get { return (string)this["resizingPresetResolutionName"]; } set { this["resizingPresetResolutionName"] = value; } }
        [UserScopedSetting, DefaultSettingValue("96")]
        public int ResizingResampleResolution { get { return (int)this["ResizingResampleResolution"]; } set { this["ResizingResampleResolution"] = value; } }
        [UserScopedSetting, DefaultSettingValue("30720")]
        public int smallerFilesSize { get { return (int)this["smallerFilesSize"]; } set { this["smallerFilesSize"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string Suffix { get { return (string)this["Suffix"]; } set { this["Suffix"] = value; } }
        /// <summary>
        /// Thumbnail defaults are the extension text thumb and a 256 by 256 box. Width and height
        /// are independent ints.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("thumb")]
        public string textBoxThumbnailExtension { get { return (string)this["textBoxThumbnailExtension"]; } set { this["textBoxThumbnailExtension"] = value; } }
        [UserScopedSetting, DefaultSettingValue("256")]
        public int textBoxThumbnailHeight { get { return (int)this["textBoxThumbnailHeight"]; } set { this["textBoxThumbnailHeight"] = value; } }
        [UserScopedSetting, DefaultSettingValue("256")]
        public int textBoxThumbnailWidth { get { return (int)this["textBoxThumbnailWidth"]; } set { this["textBoxThumbnailWidth"] = value; } }
        /// <summary>
        /// ThemeBase and ThemeColor both default to the text Default, and ThemeFontSize is an int
        /// with default 1.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Default")]
        public string ThemeBase { get { return (string)this["ThemeBase"]; } set { this["ThemeBase"] = value; } }
        [UserScopedSetting, DefaultSettingValue("Default")]
        public string ThemeColor { get { return (string)this["ThemeColor"]; } set { this["ThemeColor"] = value; } }
        [UserScopedSetting, DefaultSettingValue("1")]
        public int ThemeFontSize { get { return (int)this["ThemeFontSize"]; } set { this["ThemeFontSize"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string ThumbnailFolderPath { get { return (string)this["ThumbnailFolderPath"]; } set { this["ThumbnailFolderPath"] = value; } }
        [UserScopedSetting, DefaultSettingValue("65")]
        public int trackBarThumbnailQuality { get { return (int)this["trackBarThumbnailQuality"]; } set { this["trackBarThumbnailQuality"] = value; } }
        /// <summary>
        /// TrialEndsAt and RenewsAt are kept as strings, not DateTime, so parsing them, and
        /// handling a parse that fails, is left to the code that reads them.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string TrialEndsAt { get { return (string)this["TrialEndsAt"]; } set { this["TrialEndsAt"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string URL { get { return (string)this["URL"]; } set { this["URL"] = value; } }
        /// <summary>
        /// Stored as an int with default 0, so an enum value saved here needs a cast in each
        /// direction.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public int WindowsState { get { return (int)this["WindowsState"]; } set { this["WindowsState"] = value; } }
    }
}
