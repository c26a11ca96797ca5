// Stand-in for iWatermarkProRegisteration.Register, the offline registration-key check. The real
// check is not in the tree, so this one accepts no key at all.
namespace iWatermarkProRegisteration
{
    public class Register
    {
        /// <summary>Refuses every key: no name, email and key pass.</summary>
        public bool ValidateWinRegistrationKey(string fullName, string email, string registrationKey)
        {
            return false;
        }
    }
}
