/*
 * Holds the image, input path, password and output text that a viewer binds to, raising
 * PropertyChanged when each one changes. Changing the image or the path also calls
 * CommandManager.InvalidateRequerySuggested, so WPF commands re-query CanExecute and buttons that
 * depend on those values update at once. None of these values is written to PersistentProps. The
 * IDataErrorInfo indexer flags InputPath when no file exists at that path.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace iWatermarkProWinApp.Models
{
    class StegoViewerModel : BaseModel, IDataErrorInfo
    {
        private BitmapSource _sourceImage;

        public BitmapSource SourceImage
        {
            get { return _sourceImage; }
            set
            {
                if (Equals(_sourceImage, value))
                    return;
                _sourceImage = value;
                OnPropertyChanged(PropertyNames.SourceImage);
                CommandManager.InvalidateRequerySuggested();
            }
        }

        private String _inputPath;

        public String InputPath
        {
            get { return _inputPath; }
            set
            {
                if (String.Equals(_inputPath, value, StringComparison.Ordinal))
                    return;
                _inputPath = value;
                OnPropertyChanged(PropertyNames.InputPath);
                CommandManager.InvalidateRequerySuggested();
            }
        }

        private string _inputPassword;

        public string InputPassword
        {
            get { return _inputPassword; }
            set
            {
                if (string.Equals(_inputPassword, value, StringComparison.Ordinal))
                    return;
                _inputPassword = value;
                OnPropertyChanged(PropertyNames.InputPassword);
            }
        }

        private string _outputText;

        public string OutputText
        {
            get { return _outputText; }
            set
            {
                if (string.Equals(_outputText, value, StringComparison.Ordinal))
                    return;
                _outputText = value;
                OnPropertyChanged(PropertyNames.OutputText);
            }
        }

        public string Error
        {
            get { return string.Empty; }
        }

        public string this[string propertyName]
        {
            get
            {
                string result = string.Empty;
                // File.Exists returns false for a null or empty path, so an unset path is reported
                // too. It checks only that a file exists, not that it is an image.
                if (propertyName == "InputPath")
                    if (!File.Exists(InputPath))
                        result = "Not a valid image path";

                return result;
            }
        }
    }
}
