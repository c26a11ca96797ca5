/*
 * Holds thumbnail output settings for data binding and validates them through IDataErrorInfo. Most
 * setters raise a change notification and then mirror the new value into PersistentProps. They
 * call Save only when the stored setting differs, so each accepted change is written at once. The
 * enabled flag and the format list are not persisted here. Validation covers only the extension,
 * width and height, and it runs after a value has already been stored and saved.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace iWatermarkProWinApp.Models
{
    class ThumbnailModel : BaseModel, IDataErrorInfo
    {
        private bool _isThumbnailImagesEnabled;
        private string _thumbnailImagesExtension;
        private int _thumbnailImagesWidth, _thumbnailImagesHeight, _thumbnailImagesQuality;
        private ObservableCollection<string> _thumbnailOutputFormat;
        private string _selectedThumbnailOutputFormat;
        private bool _isUseSeparateFolderForThumbnails;
        private string _thumbnailOutputFolderPath;

        #region Properties

        public bool IsThumbnailImagesEnabled
        {
            get => _isThumbnailImagesEnabled;
            set
            {
                // This flag is kept in memory only; no PersistentProps field is updated for it.
                if (_isThumbnailImagesEnabled == value) return;
                _isThumbnailImagesEnabled = value;
                OnPropertyChanged();
            }
        }

        public string ThumbnailImagesExtension
        {
            get => _thumbnailImagesExtension;
            set
            {
                if (string.Equals(_thumbnailImagesExtension, value, StringComparison.Ordinal)) return;
                _thumbnailImagesExtension = value;
                OnPropertyChanged();
                // The check against the stored setting skips a redundant Save, for example when a
                // value loaded from PersistentProps is assigned back. A value that later fails
                // validation, such as width 0, is still persisted.
                if (PersistentProps.textBoxThumbnailExtension != _thumbnailImagesExtension)
                {
                    PersistentProps.textBoxThumbnailExtension = _thumbnailImagesExtension;
                    PersistentProps.Save();
                }
            }
        }

        public int ThumbnailImagesWidth
        {
            get => _thumbnailImagesWidth;
            set
            {
                if (_thumbnailImagesWidth == value) return;
                _thumbnailImagesWidth = value;
                OnPropertyChanged();
                if (PersistentProps.textBoxThumbnailWidth != _thumbnailImagesWidth)
                {
                    PersistentProps.textBoxThumbnailWidth = _thumbnailImagesWidth;
                    PersistentProps.Save();
                }
            }
        }

        public int ThumbnailImagesHeight
        {
            get => _thumbnailImagesHeight;
            set
            {
                if (_thumbnailImagesHeight == value) return;
                _thumbnailImagesHeight = value;
                OnPropertyChanged();
                if (PersistentProps.textBoxThumbnailHeight != _thumbnailImagesHeight)
                {
                    PersistentProps.textBoxThumbnailHeight = _thumbnailImagesHeight;
                    PersistentProps.Save();
                }
            }
        }

        public int ThumbnailImagesQuality
        {
            get => _thumbnailImagesQuality;
            set
            {
                if (_thumbnailImagesQuality == value) return;
                _thumbnailImagesQuality = value;
                OnPropertyChanged();
                if (PersistentProps.trackBarThumbnailQuality != _thumbnailImagesQuality) 
                {
                    PersistentProps.trackBarThumbnailQuality = _thumbnailImagesQuality;
                    PersistentProps.Save();
                }
            }
        }

        public ObservableCollection<string> ThumbnailOutputFormat
        {
            get => _thumbnailOutputFormat;
            set
            {
                // This uses Equals(object, object), so a different collection with the same items
                // counts as a change and raises a notification. The list itself is not persisted.
                if (Equals(_thumbnailOutputFormat, value)) return;
                _thumbnailOutputFormat = value;
                OnPropertyChanged();
            }
        }

        public string SelectedThumbnailOutputFormat
        {
            get => _selectedThumbnailOutputFormat;
            set
            {
                if (string.Equals(_selectedThumbnailOutputFormat, value, StringComparison.Ordinal)) return;
                _selectedThumbnailOutputFormat = value;
                OnPropertyChanged();
                if (PersistentProps.comboBoxThumbnailFormat != _selectedThumbnailOutputFormat)
                {
                    PersistentProps.comboBoxThumbnailFormat = _selectedThumbnailOutputFormat;
                    PersistentProps.Save();
                }
            }
        }
        
        public bool IsUseSeparateFolderForThumbnails
        {
            get => _isUseSeparateFolderForThumbnails;
            set
            {
                if (_isUseSeparateFolderForThumbnails == value) return;
                _isUseSeparateFolderForThumbnails = value;
                OnPropertyChanged();
                if (PersistentProps.checkBoxSeparateFolderThumbnails != _isUseSeparateFolderForThumbnails)
                {
                    PersistentProps.checkBoxSeparateFolderThumbnails = _isUseSeparateFolderForThumbnails;
                    PersistentProps.Save();
                }
            }
        }

        /// <summary>
        /// This persists into PersistentProps.ThumbnailFolderPath under the same compare-then-save
        /// rule as the other settings.
        /// </summary>
        public string ThumbnailOutputFoldePath
        {
            get => _thumbnailOutputFolderPath;
            set
            {
                if (string.Equals(_thumbnailOutputFolderPath, value, StringComparison.Ordinal)) return;
                _thumbnailOutputFolderPath = value;
                OnPropertyChanged();
                if (PersistentProps.ThumbnailFolderPath != _thumbnailOutputFolderPath)
                {
                    PersistentProps.ThumbnailFolderPath = _thumbnailOutputFolderPath;
                    PersistentProps.Save();
                }
            }
        }
        #endregion

        public ThumbnailModel()
        {
            
        }

        #region IDataErrorInfo interface
        /// <summary>
        /// An empty Error means only per-property messages are reported, never an object-level one.
        /// </summary>
        public string Error => string.Empty;

        public string this[string propertyName]
        {
            get
            {
                var validationResult = string.Empty;
                // Property names not listed here, such as quality, format and folder, always yield
                // an empty string and so never show an error.
                switch (propertyName)
                {
                    case nameof(ThumbnailImagesExtension):
                        // The pattern accepts letters only, so "png" passes while "jp2" and ".jpg"
                        // fail.
                        var isMatch = Regex.IsMatch(ThumbnailImagesExtension, @"^[a-zA-Z]+$", RegexOptions.IgnoreCase);
                        if (ThumbnailImagesExtension.Length == 0 || !isMatch)
                        {
                            validationResult = "Must be string value [a-z]|[A-Z]";
                        }

                        break;
                    case nameof(ThumbnailImagesWidth):

                        // The range is inclusive: 1 and 9999 pass, while 0 and 10000 fail.
                        if (!( ThumbnailImagesWidth >= 1 && ThumbnailImagesWidth <= 9999))
                        {
                            validationResult = "Must be between 1 to 9999";
                        }

                        break;
                    case nameof(ThumbnailImagesHeight):
                        // This is the same inclusive 1–9999 rule as width, written as the negated
                        // form.
                        if (ThumbnailImagesHeight < 1 || ThumbnailImagesHeight > 9999)
                        {
                            validationResult = "Must be between 1 to 9999";
                        }

                        break;
                }

                return validationResult;
            }
        }


        #endregion
    }
}
