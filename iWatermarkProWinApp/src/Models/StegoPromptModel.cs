/*
 * Bindable state for a prompt that asks for hidden text, a password and two yes-or-no choices,
 * where each setter returns on an unchanged value and otherwise raises its own change
 * notification. Setting the text, the password or ProcesWithCurrentSettings does nothing beyond
 * that notification, while ApplyToAllEnabled also touches PersistentProps.
 */
using System;

namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// Prompt for the hidden-text watermark. Only the apply-to-all choice is persisted; the text
    /// and password live only in memory.
    /// </summary>
    public class StegoPromptModel : BaseModel
    {
        private String _stegoText;

        public String StegoText
        {
            get { return _stegoText; }
            set
            {
                if (String.Equals(_stegoText, value, StringComparison.Ordinal))
                    return;

                _stegoText = value;
                OnPropertyChanged(PropertyNames.StegoText);
            }
        }

        private String _stegoPassword;

        public String StegoPassword
        {
            get { return _stegoPassword; }
            set
            {
                // Compared ordinally, so a null password and an empty one count as different and
                // the switch still notifies.
                if (String.Equals(_stegoPassword, value, StringComparison.Ordinal))
                    return;

                _stegoPassword = value;
                OnPropertyChanged(PropertyNames.StegoPassword);
            }
        }

        private bool _applyToAllEnabled;



        public bool ApplyToAllEnabled
        {
            get { return _applyToAllEnabled; }
            set
            {
                // Because of this return, Save runs only when the flag actually flips, e.g. false
                // to true, and never for a repeat of true.
                if (_applyToAllEnabled == value) return;
                _applyToAllEnabled = value;
                OnPropertyChanged(PropertyNames.ApplyToAllEnabled);
                // Stored and saved on every real change, with no comparison against the stored
                // value first.
                PersistentProps.checkBoxStegoApplyToAll = _applyToAllEnabled;
                PersistentProps.Save();
            }
        }

        private bool _procesWithCurrentSettings;

        public bool ProcesWithCurrentSettings
        {
            get { return _procesWithCurrentSettings; }
            set
            {
                // Unlike ApplyToAllEnabled, this choice is not written to PersistentProps.
                if (_procesWithCurrentSettings == value) return;
                _procesWithCurrentSettings = value;
                OnPropertyChanged(PropertyNames.ProcesWithCurrentSettings);
            }
        }

    }
}
