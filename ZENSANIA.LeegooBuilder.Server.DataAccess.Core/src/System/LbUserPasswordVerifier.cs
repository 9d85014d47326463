/*
 * Checks a plain-text password against the byte array stored on an LBUser. The input is run
 * through EncryptString, which uses AES with a key and IV derived from the user's UserID text and
 * a fixed salt. The Base64 result is then compared with the stored bytes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    public static class LbUserPasswordVerifier
    {
        private static byte[] salt = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");
        
        public static bool IsPasswordCorrect(LBUser user, string plainPassword)
        {
            // A missing stored password, or a null or empty input, counts as wrong without
            // encrypting anything.
            if (user?.Password == null || String.IsNullOrEmpty(plainPassword))
            {
                return false;
            }

            var encrypted = EncryptString(plainPassword, user.UserID.ToString());
            var encryptedBytes = Encoding.Default.GetBytes(encrypted);
     
            // Lengths are compared first; FixedTimeEquals then compares the equal-length arrays
            // without stopping at the first difference.
            return user.Password.Length == encryptedBytes.Length &&
                CryptographicOperations.FixedTimeEquals(user.Password, encryptedBytes);
        }

        public static string EncryptString(string clearText, string password)
        {
            byte[] clearBytes = Encoding.Unicode.GetBytes(clearText);
            var p = new PasswordDeriveBytes(password, salt);

            // The key is read before the IV because successive GetBytes calls continue the same
            // derived stream.
            var encrypted = EncryptString(clearBytes, p.GetBytes(32), p.GetBytes(16));

            return Convert.ToBase64String(encrypted);
        }

        private static byte[] EncryptString(byte[] clearText, byte[] key, byte[] iv)
        {
            using var ms = new MemoryStream();
            using (var alg = Aes.Create())
            {
                alg.Key = key;
                alg.IV = iv;
                using (var cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(clearText, 0, clearText.Length);
                }

                // The CryptoStream block has closed, so the stream holds the final padded block; a
                // 3-character input gives 6 UTF-16 bytes and one 16-byte block.
                return ms.ToArray();
            }
        }
    }
}
