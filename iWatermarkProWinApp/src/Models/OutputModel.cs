/*
 * Backs the output panel. Each property keeps a backing field, returns early when unchanged,
 * raises PropertyChanged, and writes and saves its PersistentProps setting only when that setting
 * differs. The extension is tied to two other properties: choosing a format rewrites it from the
 * format, and switching the case flag rewrites it in the new case. Both go through the
 * FileExtension setter, which saves only acceptable text. The automatic and output path setters
 * also refresh the shell extension settings and the process commands, and enum choices are stored
 * as integers.
 */
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;

namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// Output settings: format, quality, extension, folder and folder structure. Each setter
    /// writes its setting at once, so the next run uses it; a value equal to the stored one is not
    /// saved again.
    /// </summary>
    class OutputModel : BaseModel
    {
        /// <summary>
        /// Choices for SelectedOutputFormat and SelectedStructure; this class neither fills nor
        /// reads them.
        /// </summary>
        public ObservableCollection<OutputImageFormat> OutPutFormatOptions { get; set; }
        public ObservableCollection<OutputFolderStructure> DuplicateOutputFolderOptions { get; set; }

        /// <summary>
        /// May hold text that was shown but never saved; see the check below.
        /// </summary>
        private string _fileExtension;
        public string FileExtension
        {
            get { return _fileExtension; }
            set
            {
                // An unchanged value returns before notifying. This also ends the chain when
                // IsLowerCaseExtension or SelectedOutputFormat writes back the text already
                // present.
                if (_fileExtension == value)
                    return;
                _fileExtension = value;
                OnPropertyChanged();
                // As on the rename page: only letters and dots are saved, and the empty extension
                // of "keep original format".
                if (PersistentProps.LowercaseExtension == _fileExtension ||
                    !(_fileExtension.Length == 0 || Regex.IsMatch(_fileExtension, "^[.a-zA-Z]+$")))
                    return;
                // For example, ".jpg" and "JPEG" are saved. "jpg2" or "jp g" stays in the field
                // and is shown but not saved, so the setting keeps the last text that passed.
                PersistentProps.LowercaseExtension = _fileExtension;
                PersistentProps.Save();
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
                OnPropertyChanged();
                // When the stored flag already matches, the method returns before the case
                // conversion. For example, with the stored value true and the field false, setting
                // true only notifies. Otherwise the conversion runs after this save and goes
                // through FileExtension, which saves the converted text in its turn.
                if (PersistentProps.IsLowerCaseExtension == value)
                    return;
                PersistentProps.IsLowerCaseExtension = value;
                PersistentProps.Save();
                // The extension follows the new case, e.g. "JPEG" becomes "jpeg".
                FileExtension = value ? FileExtension.ToLower() : FileExtension.ToUpper();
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
                OnPropertyChanged();
                if (PersistentProps.IsUseJPEGProgressive == value)
                    return;
                PersistentProps.IsUseJPEGProgressive = value;
                PersistentProps.Save();
            }
        }

        private int _imageQuality;
        public int ImageQuality
        {
            get { return _imageQuality; }
            set
            {
                // Any int is accepted and saved as given; no quality range is applied here.
                if (_imageQuality == value)
                    return;
                _imageQuality = value;
                OnPropertyChanged();
                if (PersistentProps.OutputImageQuality == value)
                    return;
                PersistentProps.OutputImageQuality = value;
                PersistentProps.Save();
            }
        }

        private bool _isAutomatic;
        public bool IsAutomatic
        {
            get { return _isAutomatic; }
            set
            {
                if (_isAutomatic == value)
                    return;
                _isAutomatic = value;
                OnPropertyChanged();
                // Only a change of the stored value leads to the save and the two calls below;
                // repeating the stored value runs none of them.
                if (PersistentProps.IsOutputAutomatic == value)
                    return;
                PersistentProps.IsOutputAutomatic = value;
                PersistentProps.Save();
                // The shell extension's settings file and the process buttons depend on where the
                // output goes.
                iWatermarkPro.SaveSettingsforShellExtension();
                iWatermarkPro.PublishCanExecuteWatermarkJob();
            }
        }

        private string _outputPath;
        public string OutputPath
        {
            get { return _outputPath; }
            set
            {
                if (_outputPath == value)
                    return;
                _outputPath = value;
                // Any string is accepted; the path is neither checked nor created here.
                OnPropertyChanged();
                if (PersistentProps.outputFolderPath == value)
                    return;
                PersistentProps.outputFolderPath = value;
                PersistentProps.Save();
                // The shell extension's settings file and the process buttons depend on where the
                // output goes.
                iWatermarkPro.SaveSettingsforShellExtension();
                iWatermarkPro.PublishCanExecuteWatermarkJob();
            }
        }

        private bool _isSharpenImage;
        public bool IsSharpenImage
        {
            get { return _isSharpenImage; }
            set
            {
                if (_isSharpenImage == value)
                    return;
                _isSharpenImage = value;
                OnPropertyChanged();
                if (PersistentProps.IsSharpenImage == value)
                    return;
                PersistentProps.IsSharpenImage = value;
                PersistentProps.Save();
            }
        }

        private int _sharpenImageIntensity;
        public int SharpenImageIntensity
        {
            get { return _sharpenImageIntensity; }
            set
            {
                if (_sharpenImageIntensity == value)
                    return;
                _sharpenImageIntensity = value;
                OnPropertyChanged();
                // Stored as outputIntensity, while SharpenImagePixel is stored as outputPixels.
                // Both are saved whether IsSharpenImage is on or off.
                if (PersistentProps.outputIntensity == value)
                    return;
                PersistentProps.outputIntensity = value;
                PersistentProps.Save();
            }
        }

        private int _sharpenImagePixel;
        public int SharpenImagePixel
        {
            get { return _sharpenImagePixel; }
            set
            {
                if (_sharpenImagePixel == value)
                    return;
                _sharpenImagePixel = value;
                OnPropertyChanged();
                if (PersistentProps.outputPixels == value)
                    return;
                PersistentProps.outputPixels = value;
                PersistentProps.Save();
            }
        }

        private bool _isRedEyeCorrectionFilter;
        public bool IsRedEyeCorrectionFilter
        {
            get { return _isRedEyeCorrectionFilter; }
            set
            {
                if (_isRedEyeCorrectionFilter == value)
                    return;
                _isRedEyeCorrectionFilter = value;
                OnPropertyChanged();
                // The filter switches from here down are stored under checkBox settings. Each is a
                // separate flag, saved on its own.
                if (PersistentProps.checkBoxRedEye == value)
                    return;
                PersistentProps.checkBoxRedEye = value;
                PersistentProps.Save();
            }
        }

        private bool _isFaceBalanceFilter;
        public bool IsFaceBalanceFilter
        {
            get { return _isFaceBalanceFilter; }
            set
            {
                if (_isFaceBalanceFilter == value)
                    return;
                _isFaceBalanceFilter = value;
                OnPropertyChanged();
                if (PersistentProps.checkBoxFaceBalance == value)
                    return;
                PersistentProps.checkBoxFaceBalance = value;
                PersistentProps.Save();
            }
        }

        private bool _isVibranceFilter;
        public bool IsVibranceFilter
        {
            get { return _isVibranceFilter; }
            set
            {
                if (_isVibranceFilter == value)
                    return;
                _isVibranceFilter = value;
                OnPropertyChanged();
                if (PersistentProps.checkBoxVibrance == value)
                    return;
                PersistentProps.checkBoxVibrance = value;
                PersistentProps.Save();
            }
        }

        private bool _isToneCurveFilter;
        public bool IsToneCurveFilter
        {
            get { return _isToneCurveFilter; }
            set
            {
                if (_isToneCurveFilter == value)
                    return;
                _isToneCurveFilter = value;
                OnPropertyChanged();
                if (PersistentProps.checkBoxToneCurve == value)
                    return;
                PersistentProps.checkBoxToneCurve = value;
                PersistentProps.Save();
            }
        }

        private bool _isHighlightShadowFilter;
        public bool IsHighlightShadowFilter
        {
            get { return _isHighlightShadowFilter; }
            set
            {
                if (_isHighlightShadowFilter == value)
                    return;
                _isHighlightShadowFilter = value;
                OnPropertyChanged();
                if (PersistentProps.checkBoxHighLight == value)
                    return;
                PersistentProps.checkBoxHighLight = value;
                PersistentProps.Save();
            }
        }

        private bool _isBlackWhiteAddtionalFolder;
        public bool IsBlackWhiteAddtionalFolder
        {
            get { return _isBlackWhiteAddtionalFolder; }
            set
            {
                if (_isBlackWhiteAddtionalFolder == value)
                    return;
                _isBlackWhiteAddtionalFolder = value;
                OnPropertyChanged();
                if (PersistentProps.checkBoxBlackWhite == value)
                    return;
                PersistentProps.checkBoxBlackWhite = value;
                PersistentProps.Save();
            }
        }

        private bool _isSepiaToneAddtionalFolder;
        public bool IsSepiaToneAddtionalFolder
        {
            get { return _isSepiaToneAddtionalFolder; }
            set
            {
                if (_isSepiaToneAddtionalFolder == value)
                    return;
                _isSepiaToneAddtionalFolder = value;
                OnPropertyChanged();
                if (PersistentProps.checkBoxSapiaTone == value)
                    return;
                PersistentProps.checkBoxSapiaTone = value;
                PersistentProps.Save();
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
                // The extension is rewritten whenever the field changes, even if the stored format
                // already matches. So choosing a different format always replaces a typed
                // extension: it becomes empty for Orignal, and otherwise the member's name in the
                // case IsLowerCaseExtension picks.
                OnPropertyChanged();
                // The extension follows the format, as on the rename page; "keep original
                // format" keeps each source's own extension.
                if (value == OutputImageFormat.Formats.Orignal)
                    FileExtension = string.Empty;
                else
                    FileExtension = IsLowerCaseExtension ? value.ToString().ToLower() : value.ToString().ToUpper();
                // Saved as (int)value, so a stored format keeps its meaning only while each
                // OutputImageFormat.Formats member keeps its number.
                if (PersistentProps.outputImageFormat == (int)value)
                    return;
                PersistentProps.outputImageFormat = (int)value;
                PersistentProps.Save();
            }
        }

        private OutputFolderStructure.Structures _selectedStructure;
        public OutputFolderStructure.Structures SelectedStructure
        {
            get { return _selectedStructure; }
            set
            {
                if (_selectedStructure == value)
                    return;
                _selectedStructure = value;
                OnPropertyChanged();
                // The same integer storage applies here: a saved structure keeps its meaning only
                // while each OutputFolderStructure.Structures member keeps its number.
                if (PersistentProps.outputFolderStructure == (int)value)
                    return;
                PersistentProps.outputFolderStructure = (int)value;
                PersistentProps.Save();
            }
        }
    }
}
