using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace iWatermarkProWinApp
{
    public class MD5Calculator
    {
        /// <summary>
        /// Calculate hash value of the specified file
        /// </summary>
        /// <param name="strFileName">The file for calculation</param>
        /// <returns>The hash result</returns>
        public static string CalculateMD5HashValue(string strFileName)
        {
            MD5 md5 = MD5.Create();
            FileStream fsOpenFile = new FileStream(strFileName, FileMode.Open, FileAccess.Read);
            string strHashData = ConvertMD5HashValueToHex(md5.ComputeHash(fsOpenFile));
            // Close is skipped if ComputeHash throws, and the stream then stays open until
            // finalised.
            if (fsOpenFile != null) fsOpenFile.Close();
            return strHashData;
        }

        /// <summary>
        /// Verify whether two strings are equal, ignore cases
        /// </summary>
        /// <param name="strFirst">First string</param>
        /// <param name="strSecond">Second string</param>
        /// <returns>Whether two strings are equal or not</returns>
        public static bool VerifyStrings(string strFirst, string strSecond)
        {
            return strFirst.Equals(strSecond, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Convert a byte series to hex string
        /// </summary>
        /// <param name="hashValue">byte series</param>
        /// <returns>Hex string</returns>
        public static string ConvertMD5HashValueToHex(byte[] hashValue)
        {
            StringBuilder sbHex = new StringBuilder();
            for (int i = 0; i < hashValue.Length; i++)
            {
                sbHex.Append(hashValue[i].ToString("X2"));
            }
            return sbHex.ToString();
        }
    }
}
