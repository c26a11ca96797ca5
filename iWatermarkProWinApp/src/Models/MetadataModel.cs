/*
 * Backs the metadata tab. Each switch keeps a backing field, raises PropertyChanged on every
 * assignment, and writes the matching PersistentProps setting, saving only when that setting
 * differs. The two switches for copying input metadata and removing GPS data also refresh the
 * shell extension's settings after saving. The range choice is stored as an integer. The two
 * collections are plain properties that this class neither fills nor saves.
 */
using System.Collections.ObjectModel;

namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// Metadata tab settings. Each switch writes its setting and saves when the stored value
    /// differs; the IPTC rows are saved by IPTCListContainer.
    /// </summary>
    class MetadataModel : BaseModel
    {
        private bool _isCopyInputCreationDate;
        public bool IsCopyInputCreationDate
        {
            get { return _isCopyInputCreationDate; }
            set
            {
                // There is no early return: assigning the same value still notifies the view, and
                // only the save is skipped.
                _isCopyInputCreationDate = value;
                OnPropertyChanged();
                if (PersistentProps.IsCopyInputCreationDateToOutputFile != value)
                {
                    PersistentProps.IsCopyInputCreationDateToOutputFile = value;
                    PersistentProps.Save();
                }
            }
        }

        private bool _isCopyInputMetadata;
        public bool IsCopyInputMetadata
        {
            get { return _isCopyInputMetadata; }
            set
            {
                _isCopyInputMetadata = value;
                OnPropertyChanged();
                // The setting is saved first, and the shell extension refresh follows only when
                // the stored value really changed.
                if (PersistentProps.IsCopyMetadataFromInputtoOutputFiles != value)
                {
                    PersistentProps.IsCopyMetadataFromInputtoOutputFiles = value;
                    PersistentProps.Save();
                    iWatermarkPro.SaveSettingsforShellExtension();
                }
            }
        }

        private bool _isRemoveInputGPSData;
        public bool IsRemoveInputGPSData
        {
            get { return _isRemoveInputGPSData; }
            set
            {
                _isRemoveInputGPSData = value;
                OnPropertyChanged();
                if (PersistentProps.IsRemoveGPSData != value)
                {
                    PersistentProps.IsRemoveGPSData = value;
                    PersistentProps.Save();
                    iWatermarkPro.SaveSettingsforShellExtension();
                }
            }
        }

        private bool _isAppendKeywords;
        public bool IsAppendKeywords
        {
            get { return _isAppendKeywords; }
            set
            {
                // This switch keeps only its own setting and does not refresh the shell extension
                // settings, unlike the copy and GPS switches.
                _isAppendKeywords = value;
                OnPropertyChanged();
                if (PersistentProps.IsAppendKeywords != value)
                {
                    PersistentProps.IsAppendKeywords = value;
                    PersistentProps.Save();
                }
            }
        }

        private bool _isAddIPTCandXMpData;
        public bool IsAddIPTCandXMpData
        {
            get { return _isAddIPTCandXMpData; }
            set
            {
                _isAddIPTCandXMpData = value;
                OnPropertyChanged();
                if (PersistentProps.IsAddIPTCandXMPMetadataInformation != value)
                {
                    PersistentProps.IsAddIPTCandXMPMetadataInformation = value;
                    PersistentProps.Save();
                }
            }
        }

        private MetadataRange.Ranges _selectedRange;
        public MetadataRange.Ranges SelectedRange
        {
            get { return _selectedRange; }
            set
            {
                _selectedRange = value;
                OnPropertyChanged();
                // Compared and saved as (int)value, so a stored range keeps its meaning only while
                // each MetadataRange.Ranges member keeps its number.
                if (PersistentProps.IPTCXMPMetadataRange != (int)value)
                {
                    PersistentProps.IPTCXMPMetadataRange = (int)value;
                    PersistentProps.Save();
                }
            }
        }

        /// <summary>
        /// The setter raises no notification, so a collection must be in place before the view
        /// binds; afterwards, change its contents rather than replacing it.
        /// </summary>
        public ObservableCollection<IPTCModel> IPTCXMPList { get; set; }

        public ObservableCollection<MetadataRange> MetadataRangeOptions { get; set; }
    }
}
