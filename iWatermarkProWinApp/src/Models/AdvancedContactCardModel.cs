/*
 * Holds the user's contact details as a model that is loaded from the application's persisted
 * settings on construction and written back to them on change. Each setter keeps the value in its
 * field and copies it into the matching setting only when the two differ, then saves at once.
 * Every distinct edit therefore causes its own separate save.
 */
namespace iWatermarkProWinApp.Models
{
    class AdvancedContactCardModel
    {
        /// <summary>
        /// Every access returns the same Default settings instance, so all instances of this model
        /// read and write one shared store.
        /// </summary>
        static Properties.iWatermarkProWinApp PersistentProps { get => Properties.iWatermarkProWinApp.Default; }

        public AdvancedContactCardModel()
        {
            // Assigning through the setters compares each value with the setting it was just read
            // from; they match, so construction triggers no save.
            Me = PersistentProps.Name;
            URL = PersistentProps.URL;
            Email = PersistentProps.Email;
            Company = PersistentProps.Company;
            Phone = PersistentProps.Phone;
        }

        private string _me;
        public string Me
        {
            get { return _me; }
            set
            {
                _me = value;
                // String != compares by value, so re-entering the same text skips the save, while
                // null versus empty text still counts as a change.
                if (_me != PersistentProps.Name)
                {
                    PersistentProps.Name = _me;
                    PersistentProps.Save();
                }
            }
        }

        private string _uRL;
        public string URL
        {
            get { return _uRL; }
            set
            {
                _uRL = value;
                if (_uRL != PersistentProps.URL)
                {
                    PersistentProps.URL = _uRL;
                    PersistentProps.Save();
                }
            }
        }

        private string _email;
        public string Email
        {
            get { return _email; }
            set
            {
                _email = value;
                if (_email != PersistentProps.Email)
                {
                    PersistentProps.Email = _email;
                    PersistentProps.Save();
                }
            }
        }

        private string _company;
        public string Company
        {
            get { return _company; }
            set
            {
                _company = value;
                if (_company != PersistentProps.Company)
                {
                    PersistentProps.Company = _company;
                    PersistentProps.Save();
                }
            }
        }

        private string _phone;
        public string Phone
        {
            get { return _phone; }
            set
            {
                _phone = value;
                if (_phone != PersistentProps.Phone)
                {
                    PersistentProps.Phone = _phone;
                    PersistentProps.Save();
                }
            }
        }
    }
}
