/*
 * Holds the input filter switches and values. Each property keeps its own backing field and
 * mirrors it into a PersistentProps setting. A setter returns early when the field is unchanged;
 * otherwise it stores the value and raises PropertyChanged, and it saves only when the setting
 * still holds a different value. Enum choices are stored as their integer values. The setters call
 * nothing beyond the settings store, so no filtering runs from here.
 */
using System.Collections.ObjectModel;

namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// Input filter settings. Each setter writes its setting at once, so the next reload of the
    /// input images filters with it; a value equal to the stored one is not saved again.
    /// </summary>
    class FilterModel : BaseModel
    {
        /// <summary>
        /// Choices for the file-size picker bound to SelectedSizeOption; this model neither fills
        /// nor reads the collection.
        /// </summary>
        public ObservableCollection<FilterFileSize> SizeOptions { get; set; }

        /// <summary>
        /// Backing fields start at false, 0 or null, so assigning a value equal to that default
        /// returns at once without notifying.
        /// </summary>
        private bool _isFilerImagesEnabled;
        public bool IsFilerImagesEnabled
        {
            get { return _isFilerImagesEnabled; }
            set
            {
                // This same-value guard stops repeated notifications and saves when the view
                // writes back an unchanged value.
                if (_isFilerImagesEnabled == value)
                    return;
                _isFilerImagesEnabled = value;
                OnPropertyChanged();
                // The second guard avoids rewriting the settings when the model is given a value
                // the setting already holds. For example, with the stored value true and the field
                // false, setting true notifies but does not save; setting false afterwards writes
                // false and saves.
                if (PersistentProps.IsFilterOnImageFilesEnabled == value)
                    return;
                PersistentProps.IsFilterOnImageFilesEnabled = value;
                // The setting in memory is written before Save, so if Save throws, the field and
                // the setting already hold the new value.
                PersistentProps.Save();
            }
        }

        private bool _isFilesNameEnabled;
        /// <summary>
        /// Stored as isFileNameContains. The text it goes with, FilesNameContains, is saved
        /// separately, so the text stays stored while the switch is off.
        /// </summary>
        public bool IsFilesNameEnabled
        {
            get { return _isFilesNameEnabled; }
            set
            {
                if (_isFilesNameEnabled == value)
                    return;
                _isFilesNameEnabled = value;
                OnPropertyChanged();
                if (PersistentProps.isFileNameContains == value)
                    return;
                PersistentProps.isFileNameContains = value;
                PersistentProps.Save();
            }
        }

        private string _filesNameContains;
        public string FilesNameContains
        {
            get { return _filesNameContains; }
            set
            {
                // Strings compare by ordinal value, so case counts: "Img" after "img" is a change
                // and is saved. Null and an empty string also differ, so clearing a box that held
                // null to "" notifies and may save.
                if (_filesNameContains == value)
                    return;
                _filesNameContains = value;
                OnPropertyChanged();
                if (PersistentProps.filesNameContains == value)
                    return;
                PersistentProps.filesNameContains = value;
                PersistentProps.Save();
            }
        }

        private bool _isFilesLargerEnabled;
        public bool IsFilesLargerEnabled
        {
            get { return _isFilesLargerEnabled; }
            set
            {
                if (_isFilesLargerEnabled == value)
                    return;
                _isFilesLargerEnabled = value;
                OnPropertyChanged();
                if (PersistentProps.isLargerFilesEnabled == value)
                    return;
                PersistentProps.isLargerFilesEnabled = value;
                PersistentProps.Save();
            }
        }

        private int _largerFilesSize;
        /// <summary>
        /// Any int is accepted and saved as given; no bound is applied here, and 0 is stored like
        /// any other value.
        /// </summary>
        public int LargerFilesSize
        {
            get { return _largerFilesSize; }
            set
            {
                if (_largerFilesSize == value)
                    return;
                _largerFilesSize = value;
                OnPropertyChanged();
                if (PersistentProps.largerFilesSize == value)
                    return;
                PersistentProps.largerFilesSize = value;
                PersistentProps.Save();
            }
        }

        private bool _isFilesSmallerEnabled;
        public bool IsFilesSmallerEnabled
        {
            get { return _isFilesSmallerEnabled; }
            set
            {
                if (_isFilesSmallerEnabled == value)
                    return;
                _isFilesSmallerEnabled = value;
                OnPropertyChanged();
                if (PersistentProps.isSmallerFilesEnabled == value)
                    return;
                PersistentProps.isSmallerFilesEnabled = value;
                PersistentProps.Save();
            }
        }

        private int _smallerFilesSize;
        /// <summary>
        /// Saved as given and independent of LargerFilesSize; each size has its own on/off switch.
        /// </summary>
        public int SmallerFilesSize
        {
            get { return _smallerFilesSize; }
            set
            {
                if (_smallerFilesSize == value)
                    return;
                _smallerFilesSize = value;
                OnPropertyChanged();
                if (PersistentProps.smallerFilesSize == value)
                    return;
                PersistentProps.smallerFilesSize = value;
                PersistentProps.Save();
            }
        }

        private FilterFileSize.Sizes _selectedSizeOption;
        /// <summary>
        /// Compared and saved as (int)value, so a stored choice keeps its meaning only while each
        /// FilterFileSize.Sizes member keeps its number.
        /// </summary>
        public FilterFileSize.Sizes SelectedSizeOption
        {
            get { return _selectedSizeOption; }
            set
            {
                if (_selectedSizeOption == value)
                    return;
                _selectedSizeOption = value;
                OnPropertyChanged();
                if (PersistentProps.filterFileSize == (int)value)
                    return;
                PersistentProps.filterFileSize = (int)value;
                PersistentProps.Save();
            }
        }

        private bool _isJPEGImagesEnabled;
        /// <summary>
        /// The format switches from here to IsOtherImagesEnabled are independent flags, each with
        /// its own is...FilterEnabled setting; turning one on leaves the others as they are.
        /// </summary>
        public bool IsJPEGImagesEnabled
        {
            get { return _isJPEGImagesEnabled; }
            set
            {
                if (_isJPEGImagesEnabled == value)
                    return;
                _isJPEGImagesEnabled = value;
                // As in every setter here, the notification comes before the save check, so the
                // view updates even when nothing is written.
                OnPropertyChanged();
                if (PersistentProps.isJPEGFilterEnabled == value)
                    return;
                PersistentProps.isJPEGFilterEnabled = value;
                PersistentProps.Save();
            }
        }

        private bool _isRAWImagesEnabled;
        public bool IsRAWImagesEnabled
        {
            get { return _isRAWImagesEnabled; }
            set
            {
                if (_isRAWImagesEnabled == value)
                    return;
                _isRAWImagesEnabled = value;
                OnPropertyChanged();
                if (PersistentProps.isRAWFilterEnabled == value)
                    return;
                PersistentProps.isRAWFilterEnabled = value;
                PersistentProps.Save();
            }
        }

        private bool _isTIFFImagesEnabled;
        public bool IsTIFFImagesEnabled
        {
            get { return _isTIFFImagesEnabled; }
            set
            {
                if (_isTIFFImagesEnabled == value)
                    return;
                _isTIFFImagesEnabled = value;
                OnPropertyChanged();
                if (PersistentProps.isTIFFFilterEnabled == value)
                    return;
                PersistentProps.isTIFFFilterEnabled = value;
                PersistentProps.Save();
            }
        }

        private bool _isPNGImagesEnabled;
        public bool IsPNGImagesEnabled
        {
            get { return _isPNGImagesEnabled; }
            set
            {
                if (_isPNGImagesEnabled == value)
                    return;
                _isPNGImagesEnabled = value;
                OnPropertyChanged();
                if (PersistentProps.isPNGFilterEnabled == value)
                    return;
                PersistentProps.isPNGFilterEnabled = value;
                PersistentProps.Save();
            }
        }

        private bool _isWEBPImagesEnabled;
        public bool IsWEBPImagesEnabled
        {
            get { return _isWEBPImagesEnabled; }
            set
            {
                if (_isWEBPImagesEnabled == value)
                    return;
                _isWEBPImagesEnabled = value;
                OnPropertyChanged();
                if (PersistentProps.isWebPFilterEnabled == value)
                    return;
                PersistentProps.isWebPFilterEnabled = value;
                PersistentProps.Save();
            }
        }

        private bool _isPSDImagesEnabled;
        public bool IsPSDImagesEnabled
        {
            get { return _isPSDImagesEnabled; }
            set
            {
                if (_isPSDImagesEnabled == value)
                    return;
                _isPSDImagesEnabled = value;
                OnPropertyChanged();
                if (PersistentProps.isPSDFilterEnabled == value)
                    return;
                PersistentProps.isPSDFilterEnabled = value;
                PersistentProps.Save();
            }
        }

        private bool _isGIFImagesEnabled;
        public bool IsGIFImagesEnabled
        {
            get { return _isGIFImagesEnabled; }
            set
            {
                if (_isGIFImagesEnabled == value)
                    return;
                _isGIFImagesEnabled = value;
                OnPropertyChanged();
                if (PersistentProps.isGIFFilterEnabled == value)
                    return;
                PersistentProps.isGIFFilterEnabled = value;
                PersistentProps.Save();
            }
        }

        private bool _isHEICImagesEnabled;
        public bool IsHEICImagesEnabled
        {
            get { return _isHEICImagesEnabled; }
            set
            {
                if (_isHEICImagesEnabled == value)
                    return;
                _isHEICImagesEnabled = value;
                OnPropertyChanged();
                if (PersistentProps.isHEICFilterEnabled == value)
                    return;
                PersistentProps.isHEICFilterEnabled = value;
                PersistentProps.Save();
            }
        }

        private bool _isOtherImagesEnabled;
        public bool IsOtherImagesEnabled
        {
            get { return _isOtherImagesEnabled; }
            set
            {
                if (_isOtherImagesEnabled == value)
                    return;
                _isOtherImagesEnabled = value;
                OnPropertyChanged();
                if (PersistentProps.isOtherFilterEnabled == value)
                    return;
                PersistentProps.isOtherFilterEnabled = value;
                PersistentProps.Save();
            }
        }

        private bool _isKeywordsEnabled;
        /// <summary>
        /// The keyword switch and its text are separate settings, so the text is kept while the
        /// switch is off.
        /// </summary>
        public bool IsKeywordsEnabled
        {
            get { return _isKeywordsEnabled; }
            set
            {
                if (_isKeywordsEnabled == value)
                    return;
                _isKeywordsEnabled = value;
                OnPropertyChanged();
                if (PersistentProps.isKeywordFilterEnabled == value)
                    return;
                PersistentProps.isKeywordFilterEnabled = value;
                PersistentProps.Save();
            }
        }

        private string _keywords;
        /// <summary>
        /// Case-sensitive, ordinal comparison as for FilesNameContains. The text is stored raw,
        /// with no splitting or trimming here.
        /// </summary>
        public string Keywords
        {
            get { return _keywords; }
            set
            {
                if (_keywords == value)
                    return;
                _keywords = value;
                OnPropertyChanged();
                if (PersistentProps.keywords == value)
                    return;
                PersistentProps.keywords = value;
                PersistentProps.Save();
            }
        }

        private bool _isMetadataEnabled;
        /// <summary>
        /// The same pairing as the keywords: the metadata switch and its text are independent
        /// settings.
        /// </summary>
        public bool IsMetadataEnabled
        {
            get { return _isMetadataEnabled; }
            set
            {
                if (_isMetadataEnabled == value)
                    return;
                _isMetadataEnabled = value;
                OnPropertyChanged();
                if (PersistentProps.isMetadataFilterEnabled == value)
                    return;
                PersistentProps.isMetadataFilterEnabled = value;
                PersistentProps.Save();
            }
        }

        private string _metadata;
        /// <summary>
        /// Stored raw like Keywords; an empty or null text is saved as it is whenever the setting
        /// differs.
        /// </summary>
        public string Metadata
        {
            get { return _metadata; }
            set
            {
                if (_metadata == value)
                    return;
                _metadata = value;
                OnPropertyChanged();
                if (PersistentProps.metadata == value)
                    return;
                PersistentProps.metadata = value;
                PersistentProps.Save();
            }
        }
    }
}
