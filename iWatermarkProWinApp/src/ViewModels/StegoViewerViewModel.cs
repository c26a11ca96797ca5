using iWatermarkPro.Stegomark;
using iWatermarkProWinApp.Models;
using iWatermarkProWinApp.Utilities;
using ImageMagick;
using Microsoft.Win32;
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace iWatermarkProWinApp.ViewModels
{
    /// <summary>
    /// Stego Viewer view model.
    /// </summary>
    internal class StegoViewerViewModel : BaseViewModel
    {
        private StegoViewerModel _stegoViewer;

        /// <summary>
        /// StegoViewer view model
        /// </summary>
        public StegoViewerModel StegoViewer
        {
            get { return _stegoViewer; }
            set
            {
                if (object.Equals(_stegoViewer, value)) return;
                _stegoViewer = value;
                OnPropertyChanged(nameof(StegoViewer));
            }
        }

        /// <summary>
        /// Maximum image height in Reveal Hidden Text window.
        /// </summary>
        public double MaxImageHeight { get { return SystemParameters.PrimaryScreenHeight * 0.6; } }

        /// <summary>
        /// Maximum image width in Reveal Hidden Text window.
        /// </summary>
        public double MaxImageWidth { get { return SystemParameters.PrimaryScreenWidth * 0.9; } }

        private string _password;

        /// <summary>
        /// Password saved for hidden text.
        /// </summary>
        public string Password
        {
            get { return _password; }
            set
            {
                // Ordinal comparison, so passwords that differ only in case count as a change and
                // raise a notification.
                if (string.Equals(_password, value, StringComparison.Ordinal)) return;
                _password = value;
                OnPropertyChanged(nameof(Password));
            }
        }


        private ICommand _selectSourceImageCommand;

        /// <summary>
        /// Open File Dilog to select source image that would be process.
        /// </summary>
        public ICommand SelectSourceImageCommand
        {
            get { return _selectSourceImageCommand; }
            set
            {
                if (object.Equals(_selectSourceImageCommand, value)) return;
                _selectSourceImageCommand = value;
                OnPropertyChanged(nameof(SelectSourceImageCommand));
            }
        }

        private ICommand _applyToGetStegoTextCommand;

        /// <summary>
        /// Apply to get stego text available in the image.
        /// </summary>
        public ICommand ApplyToGetStegoTextCommand
        {
            get { return _applyToGetStegoTextCommand; }
            set
            {
                if (object.Equals(_applyToGetStegoTextCommand, value)) return;
                _applyToGetStegoTextCommand = value;
                OnPropertyChanged(nameof(ApplyToGetStegoTextCommand));
            }
        }

        private ICommand _closeCommand;

        /// <summary>
        /// Close the Reveal Hidden Text window
        /// </summary>
        public ICommand CloseCommand
        {
            get { return _closeCommand; }
            set
            {
                if (object.Equals(_closeCommand, value)) return;
                _closeCommand = value;
                OnPropertyChanged(nameof(CloseCommand));
            }
        }

        /// <summary>
        /// Ctor
        /// </summary>
        public StegoViewerViewModel()
        {
            // All fields start empty, so Reveal stays disabled until an image is chosen.
            StegoViewer = new StegoViewerModel()
            {
                InputPath = string.Empty,
                InputPassword = string.Empty,
                OutputText = string.Empty
            };

            SelectSourceImageCommand = new BaseCommand((obj) =>
            {
                #region File Open Dialog
                OpenFileDialog openFileDialog = new OpenFileDialog();
                // ShowDialog returns false or null when cancelled. Only true replaces the path and
                // preview; otherwise the earlier image stays.
                if (openFileDialog.ShowDialog() == true)
                {
                    // Open the selected file to read.
                    var fileNames = openFileDialog.FileNames;
                    // Only the first name is used. The dialog is left single-select, so there is
                    // exactly one.
                    StegoViewer.InputPath = fileNames[0];

                    // InputPath is set first because both ImageReader and the Reveal CanExecute
                    // check read it. The preview comes from that same file.
                    ImageReader imageReader = new ImageReader(StegoViewer.InputPath);

                    //Show source image
                    StegoViewer.SourceImage = imageReader.getImage().ToBitmapSource();
                }
                #endregion
            },
                (obj) => true //CanExecute criteria
            );

            ApplyToGetStegoTextCommand = new BaseCommand((obj) =>
            {
                // Any exception while reading the image or recovering text ends the command with
                // no message, and the output is left as it was.
                try
                {
                    Stegomark stegomark = new Stegomark();

                    // An empty password is replaced by the fallback the embedding uses. It is
                    // written back into the model, so it also fills the field for later reveals.
                    if (string.IsNullOrEmpty(StegoViewer.InputPassword))
                    {
                        StegoViewer.InputPassword = StegoMarking.DefaultPassword;
                    }

                    // recover text within picture; null when the image holds no text for this
                    // password
                    var hiddenText = stegomark.RecoverText(StegoViewer.InputPassword, StegoViewer.InputPath);
                    if (hiddenText == null)
                    {
                        MessageBox.Show(globalDefines.gResx.GetString("BadPassword", Thread.CurrentThread.CurrentCulture),
                            globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK,
                            MessageBoxImage.Error);
                    }
                    else
                    {
                        // OutputText changes only when text comes back, so the earlier result
                        // stays shown otherwise.
                        StegoViewer.OutputText = hiddenText;
                    }
                }
                catch
                {

                }
            },
                (obj) =>
                {
                    // Reveal is enabled only while InputPath names a file that exists.
                    if (File.Exists(StegoViewer.InputPath))
                    {
                        return true;
                    }
                    return false;
                } //CanExecute criteria
            );

            CloseCommand = new BaseCommand((obj) =>
            {
                //Close the window
                (obj as Window)?.Close();
            },
                (obj) => true //CanExecute criteria
            );
        }
    }
}
