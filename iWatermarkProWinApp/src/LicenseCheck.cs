using System.Collections.Generic;
using System.IO;
using iWatermarkProRegisteration;

namespace iWatermarkProWinApp
{
    /// <summary>
    /// The licence checks the main window and the command line run: the corporate licence file and
    /// the stored or linked key, each through the key check. Kept apart from the window so that a
    /// start without a window (quiet mode) runs the same checks.
    /// </summary>
    internal static class LicenseCheck
    {
        private static Properties.iWatermarkProWinApp PersistentProps
        {
            get
            {
                return Properties.iWatermarkProWinApp.Default;
            }
        }

        /// <summary>
        /// Sets globalDefines.isRegistered for this run. The window calls it when built; a quiet
        /// mode start, which opens no window, calls it before watermarking.
        /// </summary>
        internal static void CheckRegistration()
        {
            globalDefines.isRegistered = false;
            // Reset first so a stale flag can never survive; the corporate file check runs before
            // the personal key check and may be overridden by it below.
            globalDefines.isRegistered = IsCorporateLicensePurchased();

            // The && binds tighter than ||, so a build that is not for the NorbeTor site always
            // counts as registered, whatever key is stored.
            if (IsLicensePurchased() && IsLicenseValid() || (!iWatermarkProWinApp.Properties.iWatermarkProWinApp.Default.IsForNorbeTorSite))
                globalDefines.isRegistered = true;
        }

        internal static bool RegisterLicense(string fullName, string email, string registrationKey)
        {
            // A failed check also clears isRegistered, so a bad link un-registers the current
            // session.
            Register register = new iWatermarkProRegisteration.Register();
            if (register.ValidateWinRegistrationKey(fullName, email, registrationKey))
            {
                PersistentProps.LicenseeFullName = fullName;
                PersistentProps.LicenseeEmail = email;
                PersistentProps.LicenseRegistrationKey = registrationKey;
                PersistentProps.Save();

                globalDefines.isRegistered = true;
                return true;
            }
            else
                globalDefines.isRegistered = false;

            return false;
        }

        private static bool IsLicenseValid()
        {
            Register register = new Register();
            return register.ValidateWinRegistrationKey(Properties.iWatermarkProWinApp.Default.LicenseeFullName,
                                     Properties.iWatermarkProWinApp.Default.LicenseeEmail,
                                     Properties.iWatermarkProWinApp.Default.LicenseRegistrationKey);
        }

        private static bool IsLicensePurchased()
        {
            // Only checks that all three fields are non-empty; IsLicenseValid does the actual key
            // check.
            if (Properties.iWatermarkProWinApp.Default.LicenseeFullName.Length != 0 &&
                Properties.iWatermarkProWinApp.Default.LicenseeEmail.Length != 0 &&
                Properties.iWatermarkProWinApp.Default.LicenseRegistrationKey.Length != 0)
                return true;
            else
                return false;
        }

        private static bool IsCorporateLicensePurchased()
        {
            if (!File.Exists(globalDefines.GetCorporateLicenseFullyQualifiedPath()))
                return false;

            string line = string.Empty;
            List<string> licenseData = new List<string>();
            using (StreamReader reader_outer = new StreamReader(globalDefines.GetCorporateLicenseFullyQualifiedPath()))
            {
                while ((line = reader_outer.ReadLine()) != null)
                {
                    if (!string.IsNullOrWhiteSpace(line))
                        licenseData.Add(line.Trim());
                }
            }

            // The file must hold exactly three non-blank lines, each trimmed: name, email, key.
            if (licenseData.Count != 3)
                return false;

            globalDefines.isCorporateRegisteration = new Register().ValidateWinRegistrationKey(licenseData[0], licenseData[1], licenseData[2]);
            if (globalDefines.isCorporateRegisteration)
            {
                PersistentProps.LicenseeFullName = licenseData[0];
                // On a valid corporate licence the personal email and key are blanked and only the
                // name is kept.
                PersistentProps.LicenseeEmail = string.Empty;
                PersistentProps.LicenseRegistrationKey = string.Empty;
                PersistentProps.Save();
            }

            return globalDefines.isCorporateRegisteration;
        }
    }
}
