/*
 * Keeps two message strings and a hide flag for a startup dialog as bindable properties, and every
 * setter skips an unchanged value and otherwise raises its own change notification. Only the flag
 * reaches the application's settings, so the messages must be set again each time the model is
 * built.
 */
using System;
using iWatermarkProWinApp.Properties;

namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// Holds the two startup messages and the choice to hide the dialog.
    /// </summary>
    public class StartupMessageDialogModel : BaseModel
    {
        private String _firstMessage;

        public String FirstMessage
        {
            get { return _firstMessage; }
            set
            {
                // Ordinal comparison is case-sensitive, so "Hello" replacing "hello" still
                // notifies, while null replacing null does not.
                if (String.Equals(_firstMessage, value, StringComparison.Ordinal))
                    return;
                _firstMessage = value;
                OnPropertyChanged(PropertyNames.FirstMessage);
            }
        }

        private String _secondMessage;

        public String SecondMessage
        {
            get { return _secondMessage; }
            set
            {
                if (String.Equals(_secondMessage, value, StringComparison.Ordinal))
                    return;
                _secondMessage = value;
                OnPropertyChanged(PropertyNames.SecondMessage);
            }
        }

        private bool _isDontShowAgain;

        public bool IsDontShowAgain
        {
            get { return _isDontShowAgain; }
            set
            {
                // This early return is what keeps a repeat assignment from writing and saving the
                // settings again.
                if (_isDontShowAgain == value) return;
                _isDontShowAgain = value;
                OnPropertyChanged(PropertyNames.IsDontShowAgain);
                // The hide choice is written to the settings and is
                // saved at once on every change.
                global::iWatermarkProWinApp.Properties.iWatermarkProWinApp.Default.IsDontShowAgain = _isDontShowAgain;
                global::iWatermarkProWinApp.Properties.iWatermarkProWinApp.Default.Save();
            }
        }
    }
}
