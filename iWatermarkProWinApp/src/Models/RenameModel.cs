/*
 * Holds the rename and output-format settings that a view binds to, and writes most of them to
 * PersistentProps as they change. Each setter returns early when the value is unchanged and raises
 * PropertyChanged. For persisted settings it saves only when the stored value differs, so
 * repeating a value causes no write. Counter and extension values are kept and shown even when
 * invalid, but are saved only once they pass the same tests that the IDataErrorInfo indexer
 * reports to the view. Choosing an output format rewrites FileExtension, and toggling case
 * rewrites it again, so both setters chain into the FileExtension setter's save.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// Implements IDataErrorInfo so WPF bindings that validate on data errors can ask the indexer
    /// at the end of the class for a message per property.
    /// </summary>
    class RenameModel : BaseModel, IDataErrorInfo
    {
        /// <summary>
        /// Held and announced only; unlike most settings in this class it is not written to
        /// PersistentProps.
        /// </summary>
        private bool _isRenameImagesEnabled;
        public bool IsRenameImagesEnabled
        {
            get { return _isRenameImagesEnabled; }
            set
            {
                if (_isRenameImagesEnabled == value)
                    return;
                _isRenameImagesEnabled = value;
                OnPropertyChanged(PropertyNames.IsRenameImagesEnabled);
            }
        }

        /// <summary>
        /// Held and announced only; not written to PersistentProps.
        /// </summary>
        private string _renameText;
        public string RenameText
        {
            get { return _renameText; }
            set
            {
                if (String.Equals(_renameText, value, StringComparison.Ordinal))
                    return;
                _renameText = value;
                OnPropertyChanged(PropertyNames.RenameText);
            }
        }

        private String _prefixText;
        public String PrefixText
        {
            get { return _prefixText; }
            set
            {
                if (String.Equals(_prefixText, value, StringComparison.Ordinal))
                    return;
                _prefixText = value;
                OnPropertyChanged(PropertyNames.PrefixText);

                // The prefix is saved only when the persisted prefix differs, so assigning the
                // value PersistentProps already holds triggers no Save.
                if (PersistentProps.Prefix != _prefixText)
                {
                    PersistentProps.Prefix = _prefixText;
                    PersistentProps.Save();
                }
            }
        }

        private String _suffixText;
        public String SuffixText
        {
            get { return _suffixText; }
            set
            {
                if (String.Equals(_suffixText, value, StringComparison.Ordinal))
                    return;

                _suffixText = value;
                OnPropertyChanged(PropertyNames.SuffixText);

                // Same compare-then-save step as PrefixText.
                if (PersistentProps.Suffix != _suffixText)
                {
                    PersistentProps.Suffix = _suffixText;
                    PersistentProps.Save();
                }
            }
        }

        private int _counterText;

        public int CounterText
        {
            get { return _counterText; }
            set
            {
                
                if (_counterText == value)
                    return;

                _counterText = value;
                OnPropertyChanged(PropertyNames.CounterText);
                // The value is stored and announced before this check so the view can show the
                // indexer's range error. Only 1 to 9999999 is saved: for example, 0 stays in the
                // box, flagged, while PersistentProps.CounterStart keeps its last valid number.
                if (_counterText < 1 || _counterText > 9999999) return;

                if (PersistentProps.CounterStart != _counterText)
                {
                    PersistentProps.CounterStart = _counterText;
                    PersistentProps.Save();
                }
            }
        }

        private ObservableCollection<OutputImageFormat> _outPutFormatOptions;
        public ObservableCollection<OutputImageFormat> OutPutFormatOptions
        {
            get { return _outPutFormatOptions; }
            set
            {
                if (object.Equals(_outPutFormatOptions, value))
                    return;
                _outPutFormatOptions = value;
                OnPropertyChanged(PropertyNames.OutPutFormatOptions);
            }
        }

        private OutputImageFormat.Formats _selectedOutputFormat;
        public OutputImageFormat.Formats SelectedOutputFormat
        {
            get { return _selectedOutputFormat; }
            set
            {
                if (_selectedOutputFormat == value)
                    return;

                _selectedOutputFormat = value;
                OnPropertyChanged(PropertyNames.SelectedOutputFormat);
                // The format goes into PersistentProps without a Save call here; a Save happens
                // below only if FileExtension changes and its setter persists it.
                PersistentProps.outputImageFormat = (int)_selectedOutputFormat;
                // The original-format choice gets an empty extension. Any other format uses its
                // enum member name, cased whole by IsLowerCaseExtension.
                if (PersistentProps.outputImageFormat != (int)OutputImageFormat.Formats.Orignal)
                {
                    if (IsLowerCaseExtension)
                        FileExtension = _selectedOutputFormat.ToString().ToLower();
                    else
                        FileExtension = _selectedOutputFormat.ToString().ToUpper();
                }
                else
                    FileExtension = String.Empty;
            }
        }

        private string _fileExtension;
        public String FileExtension
        {
            get { return _fileExtension; }
            set
            {
                if (String.Equals(_fileExtension, value, StringComparison.Ordinal))
                    return;

                _fileExtension = value;
                OnPropertyChanged(PropertyNames.FileExtension);

                // Only letters and dots are saved, and the empty extension of "keep original
                // format", so an extension like "jp g" is shown and flagged but never persisted.
                if ((_fileExtension.Length == 0 && _selectedOutputFormat == OutputImageFormat.Formats.Orignal) ||
                    Regex.IsMatch(_fileExtension, "^[.a-zA-Z]+$",
                        RegexOptions.IgnoreCase))
                {
                    // The text is stored as typed, so with IsLowerCaseExtension off an upper-case
                    // extension is what goes into LowercaseExtension.
                    if (PersistentProps.LowercaseExtension != _fileExtension)
                    {
                        PersistentProps.LowercaseExtension = _fileExtension;
                        PersistentProps.Save();
                    }
                }

            }
        }

        private bool _isLowerCaseExtension;
        public bool IsLowerCaseExtension
        {
            get { return _isLowerCaseExtension; }
            set
            {
                if (_isLowerCaseExtension == value)
                    return;

                _isLowerCaseExtension = value;
                OnPropertyChanged(PropertyNames.IsLowerCaseExtension);

                // The extension is recased only when the persisted flag actually changes, so
                // assigning the value PersistentProps already holds leaves FileExtension's case
                // alone. Turning the flag on turns "JPG" into "jpg", which then passes through
                // FileExtension's own check and save.
                if (PersistentProps.IsLowerCaseExtension != _isLowerCaseExtension)
                {
                    PersistentProps.IsLowerCaseExtension = _isLowerCaseExtension;
                    PersistentProps.Save();
                    if (_isLowerCaseExtension)
                        FileExtension = FileExtension.ToLower();
                    else
                        FileExtension = FileExtension.ToUpper();
                }
            }
        }

        private int _quality;

        public int Quality
        {
            get { return _quality; }
            set
            {
                if (_quality == value)
                    return;

                _quality = value;
                OnPropertyChanged(PropertyNames.Quality);

                // Any int is saved; neither this setter nor the indexer applies a range to
                // Quality.
                if (PersistentProps.OutputImageQuality != _quality)
                {
                    PersistentProps.OutputImageQuality = _quality;
                    PersistentProps.Save();
                }
            }
        }


        private bool _isUseJPEGProgressive;
        public bool IsUseJPEGProgressive
        {
            get { return _isUseJPEGProgressive; }
            set
            {
                if (_isUseJPEGProgressive == value)
                    return;
                _isUseJPEGProgressive = value;
                OnPropertyChanged(PropertyNames.IsUseJPEGProgressive);

                // Persisted with the same compare-then-save step as the other settings.
                if (PersistentProps.IsUseJPEGProgressive != _isUseJPEGProgressive)
                {
                    PersistentProps.IsUseJPEGProgressive = _isUseJPEGProgressive;
                    PersistentProps.Save();
                }
            }
        }

        private bool _isCopyInputCreationDate;
        public bool IsCopyInputCreationDate
        {
            get { return _isCopyInputCreationDate; }
            set
            {
                if (_isCopyInputCreationDate == value)
                    return;

                _isCopyInputCreationDate = value;
                OnPropertyChanged(PropertyNames.IsCopyInputCreationDate);

                // Persisted with the same compare-then-save step as the other settings.
                if (PersistentProps.IsCopyInputCreationDateToOutputFile != _isCopyInputCreationDate)
                {
                    PersistentProps.IsCopyInputCreationDateToOutputFile = _isCopyInputCreationDate;
                    PersistentProps.Save();
                }
            }
        }


        /// <summary>
        /// No object-level error is reported; all messages come per property from the indexer.
        /// </summary>
        public string Error
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Returns an empty string when the value is valid; WPF treats any non-empty result as a
        /// validation error on that binding. Property names are matched as literal strings, so
        /// renaming a property means updating them here.
        /// </summary>
        public string this[string propertyName]
        {
            get
            {
                string result = string.Empty;
                // Same 1 to 9999999 range the CounterText setter uses before saving; for example,
                // 10000000 returns the message.
                if (propertyName == "CounterText")
                    if ((CounterText < 1) || (CounterText > 9999999))
                        result = "Must be between 1 to 9999999";

                // Same test the FileExtension setter uses before saving.
                if (propertyName == "FileExtension")
                    if (!(FileExtension.Length == 0 && SelectedOutputFormat == OutputImageFormat.Formats.Orignal) &&
                        !Regex.IsMatch(FileExtension, "^[.a-zA-Z]+$",
                            RegexOptions.IgnoreCase))
                        result = "Must be string value .[a-z]|[A-Z]";

                return result;
            }
        }
    }
}
