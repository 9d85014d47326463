using System;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway
{
    /// <summary>
    /// A login property
    /// </summary>
    [Serializable]
    [DataContract]
    public class CrmGatewayLoginProperty
    {
        /// <summary>
        /// Key and IV are derived from this fixed passphrase and the fixed salt below. Changing
        /// either makes every stored CryptedValue impossible to decrypt.
        /// </summary>
        private const string Password = "<ENCRYPTION_PASSWORD_PLACEHOLDER>";

        /// <summary>
        /// The CryptedValue
        /// </summary>
        [DataMember]
        public string CryptedValue
        {
            // CryptedValue is the persisted form of Value. Value itself is excluded from both data
            // contract and XML output.
            get
            {
                // A null or empty Value is stored as empty text, and it reads back as empty, never
                // as null.
                if (string.IsNullOrEmpty(Value))
                {
                    return string.Empty;
                }

                // Encryption runs on every read. The key, IV and salt are fixed, so the same Value
                // always gives the same cipher text.
                return EncryptString(Value, Password);
            }

            set
            {
                // Deserialization restores Value through this setter. Input that is not valid
                // Base64 throws FormatException, and cipher text made with another key normally
                // fails with a CryptographicException.
                Value = !string.IsNullOrEmpty(value) ? DecryptString(value, Password) : string.Empty;
            }
        }

        /// <summary>
        /// A flag indicating whether the text displayed within the CustomLoginDialog should be disguised (for password textboxes) or not
        /// </summary>
        [DataMember]
        public bool Disguised { get; set; }

        /// <summary>
        /// Property has per user settings or not
        /// </summary>
        [DataMember]
        public bool IsPerUserSetting { get; set; }

        /// <summary>
        /// The Name
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// The value
        /// </summary>
        [IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        public string Value { get; set; }

        /// <summary>
        /// Initializes a new instance of the CrmLoginProperty class
        /// </summary>
        /// <param name="name">The property name</param>
        /// <param name="value">The property value</param>
        /// <param name="disguised">A flag indicating whether this property should be displayed in the UI as disguised (for passwords)</param>
        /// <param name="isPerUserSetting">Flag indicated this login property may store per user preferences</param>
        public CrmGatewayLoginProperty(string name, string value, bool disguised = false, bool isPerUserSetting = false) 
        {
            // Value is kept in plain text. Encryption happens only when CryptedValue is read.
            Name = name;
            Value = value;
            Disguised = disguised;
            IsPerUserSetting = isPerUserSetting;
        }

        /// <summary>
        /// Initializes a new instance of the CrmLoginProperty class
        /// </summary>
        public CrmGatewayLoginProperty()
        {
        }

        /// <summary>
        /// Decrypts aes string
        /// </summary>
        /// <param name="cipherData">Cipher data</param>
        /// <param name="key">Key</param>
        /// <param name="iV">IV</param>
        /// <returns>Decrypted stream</returns>
        private byte[] DecryptString(byte[] cipherData, byte[] key, byte[] iV)
        {
            var ms = new MemoryStream();
            Rijndael alg = Rijndael.Create();
            alg.Key = key;
            alg.IV = iV;
            var cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(cipherData, 0, cipherData.Length);
            // Close flushes the final block and strips the padding. ToArray must come after it, or
            // the last block is missing.
            cs.Close();
            byte[] decryptedData = ms.ToArray();
            return decryptedData;
        }

        /// <summary>
        /// Decrypts string
        /// </summary>
        /// <param name="cipherText">Cypher text</param>
        /// <param name="password">Password</param>
        /// <returns>Decrypted string</returns>
        private string DecryptString(string cipherText, string password)
        {
            // The two GetBytes calls continue one derived stream: first a 32-byte key, then a
            // 16-byte IV. The order must match EncryptString, or decryption fails.
            byte[] cipherBytes = Convert.FromBase64String(cipherText);
            var pdb = new PasswordDeriveBytes(password, new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0a, 0x0b, 0x0c, 0x0d });
            byte[] decryptedData = DecryptString(cipherBytes, pdb.GetBytes(32), pdb.GetBytes(16));
            // Encoding.Unicode (UTF-16) must match EncryptString, e.g. "abc" is 6 bytes.
            return Encoding.Unicode.GetString(decryptedData);
        }

        /// <summary>
        /// Encrypts string
        /// </summary>
        /// <param name="clearText">Clear text</param>
        /// <param name="Key">Key</param>
        /// <param name="IV">IV</param>
        /// <returns>Encrypted string</returns>
        private byte[] EncryptString(byte[] clearText, byte[] Key, byte[] IV)
        {
            var ms = new MemoryStream();
            Rijndael alg = Rijndael.Create();
            alg.Key = Key;
            alg.IV = IV;
            var cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(clearText, 0, clearText.Length);
            // Close writes the final padded block. The stream content is complete only after it.
            cs.Close();
            byte[] encryptedData = ms.ToArray();
            return encryptedData;
        }

        /// <summary>
        /// Encrypts string
        /// </summary>
        /// <param name="clearText">Cleat text</param>
        /// <param name="password">Password</param>
        /// <returns>Encrypted string</returns>
        private string EncryptString(string clearText, string password)
        {
            // UTF-16 doubles the byte count. "pw" is 4 bytes, padded to one 16-byte block, which
            // gives 24 Base64 characters.
            byte[] clearBytes = Encoding.Unicode.GetBytes(clearText);
            var pdb = new PasswordDeriveBytes(password, new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0a, 0x0b, 0x0c, 0x0d });
            // The key is taken before the IV, the same order DecryptString uses.
            return Convert.ToBase64String(EncryptString(clearBytes, pdb.GetBytes(32), pdb.GetBytes(16)));
        }
    }
}
