/*
 * Backs the Advanced panel with pass-through properties over PersistentProps. No value is held
 * here: each getter reads the setting, and each setter writes it, saves the whole settings store
 * and raises PropertyChanged, in that order. There is no equality check, so every assignment
 * saves, even one that repeats the stored value. Switching the editor color profile also redoes
 * the editor image once the new value is saved.
 */
namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// Advanced panel options. Each value is its stored setting: a setter writes and saves it at
    /// once, so the processing and logging code, which reads the settings, follows the panel.
    /// Some names differ from their settings' names.
    /// </summary>
    class AdvancedModel : BaseModel
    {
        /// <summary>
        /// There is no backing field, so the getter always returns the setting as it stands at that
        /// moment.
        /// </summary>
        public bool IsEditorOptionPixel
        {
            get { return PersistentProps.IsEditorOptionPixel; }
            set { PersistentProps.IsEditorOptionPixel = value; PersistentProps.Save(); OnPropertyChanged(); }
        }

        public bool IsFastParallelProcessing
        {
            get { return PersistentProps.IsFastParallelProcesing; }
            set { PersistentProps.IsFastParallelProcesing = value; PersistentProps.Save(); OnPropertyChanged(); }
        }

        public bool IsSaveBackupFiles
        {
            get { return PersistentProps.IsSaveBackupFiles; }
            set { PersistentProps.IsSaveBackupFiles = value; PersistentProps.Save(); OnPropertyChanged(); }
        }

        public bool IsApplyColorProfileToEditor
        {
            get { return PersistentProps.IsApplyColorProfileToEditor; }
            // ApplyColorProfileToEditorImage runs last, after the new value is stored, saved and
            // announced.
            set { PersistentProps.IsApplyColorProfileToEditor = value; PersistentProps.Save(); OnPropertyChanged(); iWatermarkPro.ApplyColorProfileToEditorImage(); }
        }

        /// <summary>
        /// The lower-case initial stands as written, and bindings must use this exact name. The
        /// value is stored as IsAddNonDefinedProfile.
        /// </summary>
        public bool isAddICCProfile
        {
            get { return PersistentProps.IsAddNonDefinedProfile; }
            set { PersistentProps.IsAddNonDefinedProfile = value; PersistentProps.Save(); OnPropertyChanged(); }
        }

        /// <summary>
        /// Stored as IsAddDefinedProfile. This switch and isAddICCProfile are independent flags
        /// here, and the model does not keep them exclusive.
        /// </summary>
        public bool IsRemoveAndAddICCProfile
        {
            get { return PersistentProps.IsAddDefinedProfile; }
            set { PersistentProps.IsAddDefinedProfile = value; PersistentProps.Save(); OnPropertyChanged(); }
        }

        /// <summary>
        /// From here down, each switch stores one log setting; like the others, it saves even when
        /// the value is unchanged.
        /// </summary>
        public bool IsEditorsLog
        {
            get { return PersistentProps.IsEditorsLog; }
            set { PersistentProps.IsEditorsLog = value; PersistentProps.Save(); OnPropertyChanged(); }
        }

        /// <summary>
        /// The lower-case initial stands as written, like isAddICCProfile.
        /// </summary>
        public bool isFilteringLog
        {
            get { return PersistentProps.IsFilteringLog; }
            set { PersistentProps.IsFilteringLog = value; PersistentProps.Save(); OnPropertyChanged(); }
        }

        public bool IsGeneralLog
        {
            get { return PersistentProps.IsGeneralLog; }
            set { PersistentProps.IsGeneralLog = value; PersistentProps.Save(); OnPropertyChanged(); }
        }

        public bool IsIPTCLog
        {
            get { return PersistentProps.IsIPTCLog; }
            set { PersistentProps.IsIPTCLog = value; PersistentProps.Save(); OnPropertyChanged(); }
        }

        public bool IsLoadPreferenceLog
        {
            get { return PersistentProps.IsLoadPreferenceLog; }
            set { PersistentProps.IsLoadPreferenceLog = value; PersistentProps.Save(); OnPropertyChanged(); }
        }

        public bool IsProfilingLog
        {
            get { return PersistentProps.IsProfilingLog; }
            set { PersistentProps.IsProfilingLog = value; PersistentProps.Save(); OnPropertyChanged(); }
        }

        public bool IsScanningLog
        {
            get { return PersistentProps.IsScanningLog; }
            set { PersistentProps.IsScanningLog = value; PersistentProps.Save(); OnPropertyChanged(); }
        }

        public bool IsWatermarkLayoutLog
        {
            get { return PersistentProps.IsWatermarkLayoutLog; }
            set { PersistentProps.IsWatermarkLayoutLog = value; PersistentProps.Save(); OnPropertyChanged(); }
        }

        public bool IsWritingFileLog
        {
            get { return PersistentProps.IsWritingFilesLog; }
            set { PersistentProps.IsWritingFilesLog = value; PersistentProps.Save(); OnPropertyChanged(); }
        }

        public bool IsWritingPreferenceLog
        {
            get { return PersistentProps.IsWritingPreferenceLog; }
            set { PersistentProps.IsWritingPreferenceLog = value; PersistentProps.Save(); OnPropertyChanged(); }
        }
    }
}
