/*
 * Encrypts a clear-text string with AES under a key and IV derived from a password, returning
 * Base64. The derivation uses PasswordDeriveBytes with a fixed salt, so identical inputs always
 * produce the same ciphertext; IsPasswordCorrect relies on this by encrypting again and comparing
 * the strings. Each encryption first passes through TarPit.Instance.Wait.
 */
using System;
using System.IO;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Claims
{
    internal class PasswordEncryptor
    {
        private byte[] EncryptString(byte[] clearText, byte[] Key, byte[] IV)
        {
            TarPit.Instance.Wait();
            MemoryStream ms = new MemoryStream();
            var alg = Aes.Create();
            alg.Key = Key;
            alg.IV = IV;
            CryptoStream cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(clearText, 0, clearText.Length);
            // Closing the CryptoStream writes the final padded block into ms, which ToArray needs
            // in order to return the complete ciphertext.
            cs.Close();
            byte[] encryptedData = ms.ToArray();
            return encryptedData;
        }

        public string EncryptString(string clearText, string password)
        {
            byte[] clearBytes = System.Text.Encoding.Unicode.GetBytes(clearText);
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, System.Text.Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));
            // The two successive GetBytes calls continue one derived stream, so the 32-byte key
            // and the 16-byte IV are different bytes.
            return Convert.ToBase64String(EncryptString(clearBytes, pdb.GetBytes(32), pdb.GetBytes(16)));
        }

        public string EncryptPassword(string clearText, string password)
        {
            return EncryptString(clearText, password);
        }

        public bool IsPasswordCorrect(string clearText, string password, string cypherText)
        {
            return cypherText == EncryptString(clearText, password);
        }
    }
}
