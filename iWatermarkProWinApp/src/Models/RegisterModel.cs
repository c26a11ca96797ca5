/*
 * Holds registration form state for two sets of credentials, the plain name/email/key fields and a
 * parallel set prefixed Lemon, plus an activation label and a click counter. Each setter skips
 * unchanged values and raises OnPropertyChanged with nameof; the six credential setters also ask
 * CommandManager to re-query commands, so their enabled state follows the input. Validation goes
 * through IDataErrorInfo: a binding that validates on data errors calls the indexer with a
 * property name and treats an empty string as valid. Only FullName, EmailAddress and
 * RegistrationKey are checked, and the key check also calls IsRegisterationKeyFormatValid.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using iWatermarkProWinApp.Common;

namespace iWatermarkProWinApp.Models
{
    public class RegisterModel : BaseModel, IDataErrorInfo
    {
        #region variables

        private string _activateText;
        private string _fullName;
        private string _emailAddress;
        private string _registrationKey;
        private string _lemonFullName;
        private string _lemonEmailAddress;
        private string _lemonRegistrationKey;
        /// <summary>
        /// Plain integer: equal values are ignored by ==, and unlike the credential setters its
        /// setter does not trigger a command re-query.
        /// </summary>
        private int _unRegisterClickCounter;

        #endregion variables

        #region properties

        #region freeware

        /// <summary>
        /// Label text only, so unlike the fields below it does not invalidate command state.
        /// </summary>
        public string ActivateText
        {
            get => _activateText;
            set
            {
                if (string.Equals(_activateText, value, System.StringComparison.Ordinal))
                    return;

                _activateText = value;
                OnPropertyChanged(nameof(ActivateText));
            }
        }

        public string FullName
        {
            get => _fullName;
            set
            {
                if (string.Equals(_fullName, value, StringComparison.Ordinal))
                    return;

                _fullName = value;
                OnPropertyChanged(nameof(FullName));
                // Re-querying as soon as the value is set lets any command whose CanExecute reads
                // these fields enable or disable immediately.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public string EmailAddress
        {
            get => _emailAddress;
            set
            {
                if (string.Equals(_emailAddress, value, StringComparison.Ordinal))
                    return;

                _emailAddress = value;
                OnPropertyChanged(nameof(EmailAddress));
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public string RegistrationKey
        {
            get => _registrationKey;
            set
            {
                if (string.Equals(_registrationKey, value, StringComparison.Ordinal))
                    return;

                _registrationKey = value;
                OnPropertyChanged(nameof(RegistrationKey));
                CommandManager.InvalidateRequerySuggested();
            }
        }
        #endregion freeware

        #region LemonSqeezy
        /// <summary>
        /// The Lemon fields mirror the three above but the indexer has no cases for them, so they
        /// never report a validation error.
        /// </summary>
        public string LemonFullName
        {
            get => _lemonFullName;
            set
            {
                if (string.Equals(_lemonFullName, value, StringComparison.Ordinal))
                    return;

                _lemonFullName = value;
                OnPropertyChanged(nameof(LemonFullName));
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public string LemonEmailAddress
        {
            get => _lemonEmailAddress;
            set
            {
                if (string.Equals(_lemonEmailAddress, value, StringComparison.Ordinal))
                    return;

                _lemonEmailAddress = value;
                OnPropertyChanged(nameof(LemonEmailAddress));
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public string LemonRegistrationKey
        {
            get => _lemonRegistrationKey;
            set
            {
                if (string.Equals(_lemonRegistrationKey, value, StringComparison.Ordinal))
                    return;

                _lemonRegistrationKey = value;
                OnPropertyChanged(nameof(LemonRegistrationKey));
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public int UnRegisterClickCounter
        {
            get => _unRegisterClickCounter;
            set
            {
                if (_unRegisterClickCounter == value)
                    return;

                _unRegisterClickCounter = value;
                OnPropertyChanged(nameof(UnRegisterClickCounter));
            }
        }

        #endregion LemonSqeezy

        #endregion properties

        #region methods

        #region IDataErrorInfo

        /// <summary>
        /// No object-level error is ever reported; all messages come per property from the indexer.
        /// </summary>
        public string Error => string.Empty;

        public string this[string propertyName]
        {
            get
            {
                // Empty means no error; any property name not matched below falls through and
                // returns this unchanged.
                string message = string.Empty;

                switch (propertyName)
                {
                    case "FullName":
                        // Reading Length requires FullName to hold a non-null string when
                        // validation runs; whitespace-only text has nonzero length and passes.
                        // Messages are looked up by key through MainWindow.main.gResx with the
                        // current thread's culture.
                        if (FullName.Length == 0)
                            message = MainWindow.main.gResx.GetString("FullName", System.Threading.Thread.CurrentThread.CurrentCulture);
                        break;
                    case "EmailAddress":
                        // Same emptiness check as FullName; no email syntax is checked here.
                        if (EmailAddress.Length == 0)
                            message = MainWindow.main.gResx.GetString("EmailAddress", System.Threading.Thread.CurrentThread.CurrentCulture);
                        break;
                    case "RegistrationKey":
                        if (RegistrationKey.Length == 0)
                            message = MainWindow.main.gResx.GetString("RegistrationKey", System.Threading.Thread.CurrentThread.CurrentCulture);
                        else
                        {
                            // Only non-empty keys reach the format check, so an empty key gets the
                            // RegistrationKey message and a malformed one gets
                            // InvalidRegistrationKey, never both.
                            if (!IsRegisterationKeyFormatValid())
                                message = MainWindow.main.gResx.GetString("InvalidRegistrationKey", System.Threading.Thread.CurrentThread.CurrentCulture);
                        }
                        break;
                }

                return message;
            }
        }

        public bool IsRegisterationKeyFormatValid()
        {
            // The template is used only for its length, 17 characters; its letters are never
            // compared with the key.
            var prefix = "iw-xxxxx-yyyyy-rm";

            // The length test runs first, and && short-circuits, so indexes 2 and 8 are read only
            // when they exist. Example: "iw-abcde-fghij-rm" has 17 characters with '-' at 2 and 8
            // and passes; "iw-abcd-efghij-rm" fails because index 8 is 'e'. No other character,
            // including the dash at index 14, is checked.
            var formatValid = RegistrationKey.Length >= prefix.Length && RegistrationKey[2] == '-' && RegistrationKey[8] == '-';

            return formatValid;
        }

        #endregion IDataErrorInfo

        #endregion methods
    }
}
