/*
 * Drives a dialog that asks for a name to save a watermark under. FileName is validated both
 * through IDataErrorInfo and by SaveCommand's CanExecute, and both call FindFileNameIssues, so the
 * error shown beside the field and whether Save is enabled agree. Validation also checks the
 * watermarks folder for an existing .iwk4 file with that name.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace iWatermarkProWinApp.ViewModels
{
    public class SaveWatermarkAsDialogViewModel : BaseViewModel, IDataErrorInfo
    {
        private string _fileName = string.Empty;
        public string FileName
        {
            get => _fileName;
            set
            {
                if (string.Equals(_fileName, value, StringComparison.Ordinal))
                {
                    return;
                }
                _fileName = value;
                OnPropertyChanged(nameof(FileName));
                // Raises CommandManager.RequerySuggested so WPF re-checks CanExecute, which lets
                // Save turn on or off as the user types.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public string Folder
        {
            get
            {
                return globalDefines.GetWatermarksFolderFullyQualifiedPath();
            }
        }

        private ICommand _saveCommand;
        public ICommand SaveCommand
        {
            get => _saveCommand; set
            {
                if (Equals(_saveCommand, value))
                {
                    return;
                }

                _saveCommand = value;
                OnPropertyChanged(nameof(SaveCommand));
            }
        }

        private ICommand _closeCommand;
        public ICommand CloseCommand
        {
            get => _closeCommand; set
            {
                if (Equals(_closeCommand, value))
                {
                    return;
                }

                _closeCommand = value;
                OnPropertyChanged(nameof(CloseCommand));
            }
        }

        #region IErrorInfo

        public string Error => string.Empty;

        /// <summary>
        /// Only FileName is validated; an empty string tells WPF binding the value is valid.
        /// </summary>
        public string this[string propertyName]
        {
            get
            {
                string validationMessage = string.Empty;

                if (propertyName == nameof(FileName))
                {
                    validationMessage = FindFileNameIssues();
                }

                return validationMessage;
            }
        }
        #endregion IErrorInfo

        public SaveWatermarkAsDialogViewModel()
        {
            // Trims FileName only when it lacks the .iwk4 extension. FindFileNameIssues adds the
            // extension only to a local copy, so FileName otherwise stays as typed.
            SaveCommand = new BaseCommand(obj =>
            {
                if (!FileName.Trim().ToLower().EndsWith(".iwk4"))
                {
                    FileName = FileName.Trim();
                }
            }, (obj) =>
            {
                if (FindFileNameIssues().Length == 0)
                {
                    return true;
                }
                return false;
            });
            CloseCommand = new BaseCommand(obj =>
            {
                if (obj is Window w)
                {
                    w.Close();
                }
            }, (obj) =>
            {
                return true;
            });
        }

        /// <summary>
        /// Returns the first problem found, or an empty string. Checks run in order: blank name,
        /// existing file, system-invalid characters, then '#' and '%'. Example: "  logo " trims to
        /// "logo", becomes "logo.iwk4" and is looked up in Folder. ".iwk4" alone fails the blank
        /// check because its name without extension is empty.
        /// </summary>
        private string FindFileNameIssues()
        {
            var msg = string.Empty;

            string fileName = FileName.Trim();

            if (fileName.Length == 0 || (Path.GetFileNameWithoutExtension(fileName)?.Length == 0))
            {
                msg = "File name cannot be empty";
            }
            else
            {
                // The extension test ignores case, so "Logo.IWK4" is not given a second extension.
                if (!fileName.ToLower().EndsWith(".iwk4"))
                {
                    fileName += ".iwk4";
                }

                if (File.Exists(Path.Combine(Folder, fileName)))
                {
                    msg = "File name already exists";
                    return msg;
                }

                var invalidChars = Path.GetInvalidFileNameChars();
                foreach (var invalidChar in invalidChars)
                {
                    if (fileName.Contains(invalidChar))
                    {
                        msg = "A file name cannot contains any of the following characters:\n \\ / : ? \" < > | # %";
                        return msg;
                    }
                }

                // '#' and '%' are not in Path.GetInvalidFileNameChars but are rejected here with
                // the same message.
                if (fileName.Contains('#') || fileName.Contains('%'))
                {
                    msg = "A file name cannot contains any of the following characters:\n \\ / : ? \" < > | # %";
                    return msg;
                }

            }

            return msg;
        }

    }

}
