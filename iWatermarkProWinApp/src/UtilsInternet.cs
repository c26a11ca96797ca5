using System.Runtime.InteropServices;

namespace iWatermarkProWinApp
{
    ///<summary>
    /// Represents different utilities  regarding Internet
    /// </summary>
    internal class UtilsInternet
    {
        /// <summary>
        /// Win32 call; the out flags describing the connection type are ignored here.
        /// </summary>
        [DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(out int connDescription, int ReservedValue);

        /// <summary>
        /// Returns a boolean value to check Internet Connection is available.
        /// </summary>        
        public static bool IsConnectionAvailable()
        {
            // The second argument is reserved and must be 0; only the boolean result is returned.
            int conn = 0;
            return InternetGetConnectedState(out conn, 0);
        }
    }
}
