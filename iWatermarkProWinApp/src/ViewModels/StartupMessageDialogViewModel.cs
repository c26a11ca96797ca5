/*
 * Supplies the startup message dialog with its two texts from globalDefines, the saved
 * don't-show-again setting, and an OK command that closes the window passed to it.
 */
using iWatermarkProWinApp.Models;
using System.Windows;
using System.Windows.Input;

namespace iWatermarkProWinApp.ViewModels
{
    public class StartupMessageDialogViewModel : BaseViewModel
    {
        private StartupMessageDialogModel _startupMessage;
        private ICommand _oKCommand;
        public StartupMessageDialogModel StartupMessage { get => _startupMessage; set { if (Equals(_startupMessage, value)) { return; } _startupMessage = value; OnPropertyChanged(nameof(StartupMessage)); } }

        public ICommand OKCommand
        {
            get => _oKCommand;

            set
            {
                if (Equals(_oKCommand, value))
                {
                    return;
                }

                _oKCommand = value;
                OnPropertyChanged(nameof(OKCommand));
            }
        }

        #region Constructors
        public StartupMessageDialogViewModel()
        {
            // IsDontShowAgain is read from application settings; nothing in this class writes it
            // back.
            StartupMessage = new StartupMessageDialogModel
            {
                FirstMessage = globalDefines.StartupMessageFirstContent,
                SecondMessage = globalDefines.StartupMessageSecondContent,
                IsDontShowAgain = Properties.iWatermarkProWinApp.Default.IsDontShowAgain
            };

            // The view passes its Window as the parameter; closing it is the only thing OK does.
            OKCommand = new BaseCommand(obj =>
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
        #endregion Constructors

    }
}
