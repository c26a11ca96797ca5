// Stand-in for iWatermarkProWinApp.Utilities.CryptoHelper, which decrypts the hidden licence-server
// key file. It decodes nothing and writes no plain copy, so the program finds no key and runs
// unactivated.
using System.Threading.Tasks;

namespace iWatermarkProWinApp.Utilities
{
    public static class CryptoHelper
    {
        /// <summary>Decodes nothing: the key stays unknown.</summary>
        public static byte[] Base64ToBytes(string base64)
        {
            return new byte[0];
        }

        /// <summary>Writes nothing to plainPath.</summary>
        public static Task DecryptFileAsync(string encryptedPath, string plainPath, byte[] key)
        {
            return Task.CompletedTask;
        }
    }
}
