/*
 * Turns strings into opaque Base64 and back in two ways. Protect/Unprotect and their Unicode
 * variants use Windows DPAPI through ProtectedData, scoped to the current user or the local
 * machine, with the executing assembly's full name as entropy. The ASCII and Unicode pairs encode
 * text differently, so data must be read back with the matching pair. Encrypt and Decrypt use
 * AES-CBC with PKCS7 padding and a 128-bit key derived from a secret key with a fresh random salt
 * and IV per call. Every method swallows exceptions and reports failure through its return value.
 */
using System;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Security.Cryptography;

namespace ZalraVo.Terminal.Common.Extensions
{
    public static class SecurityExtension
    {
        const int Keysize = 128;
        const int DerivationIterations = 1000;
        /// <summary>
        /// 16 bytes: the size of the derived key, the salt and the IV, and the length of each
        /// prefix in Encrypt's output.
        /// </summary>
        private static readonly int KeysizeBytes = Keysize / 8;

        public static string Protect(this string str, bool localMachine = false)
        {
            if (string.IsNullOrEmpty(str)) return "";
            try
            {
                // The entropy must match on unprotect, so the same assembly full name, version
                // included, is needed to read the data back.
                var entropy = Encoding.ASCII.GetBytes(Assembly.GetExecutingAssembly().FullName);
                byte[] protect = ProtectedData.Protect(Encoding.ASCII.GetBytes(str), entropy, localMachine ? DataProtectionScope.LocalMachine : DataProtectionScope.CurrentUser);
                return Convert.ToBase64String(protect);
            }
            catch (Exception) { }
            return "";
        }

        public static string Unprotect(this string str, bool localMachine = false)
        {
            if (string.IsNullOrEmpty(str))
                return "";

            try
            {
                // Bad Base64, another scope or entropy, or a failed unprotect all end in the catch
                // and return an empty string.
                byte[] encryptedData = Convert.FromBase64String(str);
                var entropy = Encoding.ASCII.GetBytes(Assembly.GetExecutingAssembly().FullName);
                var plainBytes = ProtectedData.Unprotect(encryptedData, entropy, localMachine ? DataProtectionScope.LocalMachine : DataProtectionScope.CurrentUser);
                return Encoding.ASCII.GetString(plainBytes);
            }
            catch { }
            return "";
        }

        public static string UnicodeProtect(this string str, bool localMachine = false)
        {
            if (string.IsNullOrEmpty(str))
                return "";

            try {
                var entropy = Encoding.Unicode.GetBytes(Assembly.GetExecutingAssembly().FullName);
                byte[] protect = ProtectedData.Protect(Encoding.Unicode.GetBytes(str), entropy, localMachine ? DataProtectionScope.LocalMachine : DataProtectionScope.CurrentUser);
                return Convert.ToBase64String(protect);
            }
            catch {}

            return "";
        }

        public static string UnicodeUnprotect(this string str, bool localMachine = false)
        {
            if (string.IsNullOrEmpty(str))
                return "";

            try {
                byte[] encryptedData = Convert.FromBase64String(str);
                var entropy = Encoding.Unicode.GetBytes(Assembly.GetExecutingAssembly().FullName);
                var plainBytes = ProtectedData.Unprotect(encryptedData, entropy, localMachine ? DataProtectionScope.LocalMachine : DataProtectionScope.CurrentUser);
                return Encoding.Unicode.GetString(plainBytes);
            }
            catch {}

            return "";
        }

        public static string Decrypt(string encryptedStr)
        {
            if (!string.IsNullOrEmpty(encryptedStr))
            {
                try
                {
                    // Uses the executing assembly's full name as the secret key, so it reads back
                    // what Encrypt produced with that same key.
                    return Decrypt(encryptedStr, Assembly.GetExecutingAssembly().FullName);
                }
                catch
                {
                }
            }
            return String.Empty;
        }
        /// <summary>
        /// On success returns Base64 of salt (16 bytes) + IV (16 bytes) + ciphertext and sets
        /// encrypted to true. An empty text or key, or any exception, returns the text unchanged
        /// with encrypted false, so callers must check the flag.
        /// </summary>
        public static string Encrypt(string text, string secretKey, out bool encrypted)
        {
            try
            {
                if (!string.IsNullOrEmpty(secretKey) && !string.IsNullOrEmpty(text))
                {
                    var salt = Generate128BitsOfRandomEntropy();
                    var iv = Generate128BitsOfRandomEntropy();
                    var plainTextBytes = Encoding.UTF8.GetBytes(text);

                    // PBKDF2 with 1000 iterations turns the key and per-call salt into 16 key
                    // bytes, so the same text encrypts differently each time.
                    using var derivePassword = new Rfc2898DeriveBytes(secretKey, salt, DerivationIterations);
                    var keyBytes = derivePassword.GetBytes(KeysizeBytes);
                    using var symmetricKey = Aes.Create();
                    symmetricKey.BlockSize = Keysize;
                    symmetricKey.Mode = CipherMode.CBC;
                    symmetricKey.Padding = PaddingMode.PKCS7;
                    using var encryptor = symmetricKey.CreateEncryptor(keyBytes, iv);
                    using var memStream = new System.IO.MemoryStream();
                    using var cryptoStream = new CryptoStream(memStream, encryptor, CryptoStreamMode.Write);
                    cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                    // Writes the final padded block, without which the memory stream would lack
                    // the last block.
                    cryptoStream.FlushFinalBlock();

                    var cipherTextBytes = salt.ToArray().Concat(iv).ToArray().Concat(memStream.ToArray()).ToArray();
                    memStream.Close();
                    cryptoStream.Close();
                    encrypted = true;
                    return Convert.ToBase64String(cipherTextBytes);
                }
            }
            catch
            {
            }

            encrypted = false;
            return text;
        }

        public static string Decrypt(string cipherText, string secretKey)
        {
            if (string.IsNullOrEmpty(secretKey))
                return String.Empty;

            try
            {
                var cipherTextBytesWithSaltAndIv = Convert.FromBase64String(cipherText);
                // Splits Encrypt's layout: bytes 0-15 salt, 16-31 IV, the rest ciphertext.
                // Example: a 48-byte payload leaves 16 bytes, one AES block.
                var saltStringBytes = cipherTextBytesWithSaltAndIv.Take(KeysizeBytes).ToArray();
                var ivStringBytes = cipherTextBytesWithSaltAndIv.Skip(KeysizeBytes).Take(KeysizeBytes).ToArray();
                var cipherTextBytes = cipherTextBytesWithSaltAndIv.Skip(KeysizeBytes * 2).Take(cipherTextBytesWithSaltAndIv.Length - (KeysizeBytes * 2)).ToArray();

                using var derivePassword = new Rfc2898DeriveBytes(secretKey, saltStringBytes, DerivationIterations);
                var keyBytes = derivePassword.GetBytes(KeysizeBytes);
                using var symmetricKey = Aes.Create();
                symmetricKey.BlockSize = Keysize;
                symmetricKey.Mode = CipherMode.CBC;
                symmetricKey.Padding = PaddingMode.PKCS7;
                using var decryptor = symmetricKey.CreateDecryptor(keyBytes, ivStringBytes);
                using var memStream = new System.IO.MemoryStream(cipherTextBytes);
                using var cryptoStream = new CryptoStream(memStream, decryptor, CryptoStreamMode.Read);
                using var streamReader = new System.IO.StreamReader(cryptoStream, Encoding.UTF8);
                // Bad Base64, a padding error or any other exception returns an empty string.
                return streamReader.ReadToEnd();
            }
            catch
            {
                return String.Empty;
            }
        }

        private static byte[] Generate128BitsOfRandomEntropy()
        {
            return RandomNumberGenerator.GetBytes(KeysizeBytes);
        }
    }
}
