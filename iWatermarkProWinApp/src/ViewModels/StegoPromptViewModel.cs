/*
 * Keeps the answer from a yes/no prompt window in a StegoPromptModel. ProcessCommand sets
 * ProcesWithCurrentSettings to true and CancelCommand sets it to false. Each command then closes
 * the Window passed as its command parameter, so the answer is already on the model when the
 * window closes.
 */
using iWatermarkProWinApp.Models;
using System;
using System.Windows;
using System.Windows.Input;

namespace iWatermarkProWinApp.ViewModels
{
    internal class StegoPromptViewModel : BaseViewModel
    {
        private StegoPromptModel _stegoPrompt;

        /// <summary>
        /// Stego Prompt Model
        /// </summary>
        public StegoPromptModel StegoPrompt
        {
            get { return _stegoPrompt; }
            set
            {
                // Returns early when the same instance is assigned again (or null replaces null),
                // so no PropertyChanged event fires without a real change.
                if (object.Equals(_stegoPrompt, value)) return;
                _stegoPrompt = value;
                OnPropertyChanged(nameof(StegoPrompt));
            }
        }

        private ICommand _processCommand;

        /// <summary>
        /// Process command
        /// </summary>
        public ICommand ProcessCommand
        {
            get { return _processCommand; }
            set
            {
                if (object.Equals(_processCommand, value)) return;
                _processCommand = value;
                OnPropertyChanged(nameof(ProcessCommand));
            }
        }

        private ICommand _cancelCommand;

        /// <summary>
        /// Cancel command
        /// </summary>
        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
            set
            {
                if (object.Equals(_cancelCommand, value)) return;
                _cancelCommand = value;
                OnPropertyChanged(nameof(CancelCommand));
            }
        }

        /// <summary>
        /// Ctor
        /// </summary>
        public StegoPromptViewModel()
        {
            // ProcesWithCurrentSettings starts false, so closing the window without either command
            // leaves the answer as "don't process".
            StegoPrompt = new StegoPromptModel()
            {
                ApplyToAllEnabled = false,
                ProcesWithCurrentSettings = false
            };

            // The parameter is cast with "as", so a null or non-Window parameter still records the
            // answer but closes nothing.
            ProcessCommand = new BaseCommand((obj) =>
            {
                // Set before Close so the answer is in place by the time the window's closing
                // events run.
                StegoPrompt.ProcesWithCurrentSettings = true;

                //Close the window
                (obj as Window)?.Close();
            },
                (obj) => true //CanExecute criteria
            );

            CancelCommand = new BaseCommand((obj) =>
            {
                // Reset explicitly, not left as is, so an earlier Process choice on the same model
                // is overwritten.
                StegoPrompt.ProcesWithCurrentSettings = false;

                //Close the window
                (obj as Window)?.Close();
            },
                (obj) => true //CanExecute criteria
            );
        }
    }
}
