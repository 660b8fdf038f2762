/*
 * Wraps Windows DPAPI (ProtectedData) to protect and unprotect strings and streams for the current
 * user account. The string methods turn text into its raw UTF-16 bytes and carry the protected
 * result as Base64. The stream methods read the whole input from position 0 and return a new
 * MemoryStream rewound to its start. Both directions pass the same EntropyBytes, so data protected
 * here can only be unprotected with that same array, by the same user.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using NeverTranslateNS;
using ObsaDex.Logging;

namespace Identity.Product.Services.Impl
{
    internal static class Crypto
    {
        #region API

        public static string Encrypt(string input)
        {
            if (string.IsNullOrEmpty(input)) return string.Empty;

            // Two bytes per UTF-16 code unit: "ab" gives a 4-byte buffer, and BlockCopy copies the
            // chars in machine byte order.
            var bytesToEncrypt = new byte[input.Length*sizeof (char)];
            Buffer.BlockCopy(input.ToCharArray(), 0, bytesToEncrypt, 0, bytesToEncrypt.Length);

            return Convert.ToBase64String(ProtectedData.Protect(bytesToEncrypt, EntropyBytes, DataProtectionScope.CurrentUser));
        }

        public static string Decrypt(string input)
        {
            if (string.IsNullOrEmpty(input)) return string.Empty;

            var decryptedBytes = ProtectedData.Unprotect(Convert.FromBase64String(input), EntropyBytes, DataProtectionScope.CurrentUser);
            // Reverses Encrypt's layout, so 4 decrypted bytes give 2 chars; malformed Base64 or
            // data that fails to unprotect throws, and nothing here catches it.
            var result = new char[decryptedBytes.Length/sizeof (char)];
            Buffer.BlockCopy(decryptedBytes, 0, result, 0, decryptedBytes.Length);
            return new string(result);
        }

        public static MemoryStream Encrypt(Stream input)
        {
            return WriteBytesToStream(ProtectedData.Protect(GetBytesFromStream(input), EntropyBytes,
                                                            DataProtectionScope.CurrentUser));
        }

        public static MemoryStream Decrypt(Stream input)
        {
            return WriteBytesToStream(ProtectedData.Unprotect(GetBytesFromStream(input), EntropyBytes,
                                                              DataProtectionScope.CurrentUser));
        }

        #endregion API

        #region Private

        private static byte[] GetBytesFromStream(Stream input)
        {
            // Rewinds first, so a stream the caller has just written is read from its start.
            input.Position = 0;
            var length = (int)input.Length;
            var bytes = new byte[length];
            if (input.Read(bytes, 0, length) != length)
            {
                Log.Error(NeverTranslateClass.NeverTranslate("Unable to read from stream"));
            }
            return bytes;
        }

        private static MemoryStream WriteBytesToStream(byte[] bytes)
        {
            MemoryStream stream = null;

            try
            {
                stream = new MemoryStream();
                stream.Write(bytes, 0, bytes.Length);
                // Rewound so the caller can read or copy the result without seeking.
                stream.Position = 0;
            }
            catch (Exception exception)
            {
                if (stream != null)
                    stream.Close();
                Log.Exception(exception);
                throw;
            }

            return stream;
        }

        private static readonly byte[] EntropyBytes = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 }; // placeholder entropy
        #endregion Private
    }
}
