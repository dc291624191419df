/*
 * Shared startup helpers: a command-line argument name and an MD5 digest of a string.
 */
using System.Security.Cryptography;
using System.Text;

namespace ZalraVo.Update.Common
{
    public static class StartupHelper
    {
        private static string _argStartAfterUpdate = "delete_update";
        public static string ArgStartAfterUpdate => _argStartAfterUpdate;

        /// <summary>
        /// Hashes the UTF-8 bytes and returns 32 uppercase hex digits, two per byte; for example,
        /// byte 0x0A becomes "0A".
        /// </summary>
        public static string CalculateMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                var inputBytes = Encoding.UTF8.GetBytes(input);
                var hashBytes = md5.ComputeHash(inputBytes);

                var sb = new StringBuilder();
                for (var i = 0; i < hashBytes.Length; i++)
                {
                    sb.Append(hashBytes[i].ToString("X2"));
                }
                return sb.ToString();
            }
        }
    }
}
