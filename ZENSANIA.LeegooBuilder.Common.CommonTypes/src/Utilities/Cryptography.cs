/*
 * Encrypts bytes, strings or string dictionaries with AES-128 in CBC mode with PKCS7 padding, and
 * returns the result as Base64 with '+', '/' and '=' swapped for '-', '_' and ','. The decrypt
 * methods undo these steps in reverse order. Strings pass through UTF-8, and dictionaries are
 * flattened to text before encryption and split back after decryption. The same key array is used
 * as both key and IV, so it must be 16 bytes and identical on both sides.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities
{
    public class Cryptography
    {
        public string Encrypt(byte[] data, byte[] keyBytes)
        {
            var strEncrypted = string.Empty;
            var dataBase64 = string.Empty;

            using (Aes aesProvider = Aes.Create())
            {
                aesProvider.KeySize = 128;
                aesProvider.BlockSize = 128;
                aesProvider.Padding = PaddingMode.PKCS7;
                aesProvider.Mode = CipherMode.CBC;
                aesProvider.Key = keyBytes;
                // The IV must match the 128-bit block size, so a key of any length other than 16
                // bytes throws here.
                aesProvider.IV = keyBytes;
                ICryptoTransform cryptoTransform = aesProvider.CreateEncryptor();

                var byMsgEncrypted = cryptoTransform.TransformFinalBlock(inputBuffer: data, inputOffset: 0, inputCount: data.Length);
                dataBase64 = System.Convert.ToBase64String(byMsgEncrypted);
                // Each character is swapped on its own, so "ab+/==" becomes "ab-_,,".
                strEncrypted = dataBase64
                    .Replace('+', '-')
                    .Replace('/', '_')
                    .Replace('=', ',');
            }

            return strEncrypted;
        }

        public string Encrypt(string data, byte[] keyBytes)
        {
           return Encrypt(data: Encoding.UTF8.GetBytes(data), keyBytes);
        }

        public string Encrypt(Dictionary<string,string> data, byte[] keyBytes)
        {
            // Example: {a:1, b:x} becomes "a+1|b+x".
            var dataAsText = string.Join("|", data.Select( d => d.Key + "+" + d.Value));
            return Encrypt(data: dataAsText, keyBytes);
        }

        public byte[] Decrypt(byte[] dataAsCryptedByteArray, byte[] keyBytes)
        {
            using (Aes aesProvider = Aes.Create())
            {
                aesProvider.KeySize = 128;
                aesProvider.BlockSize = 128;
                aesProvider.Padding = PaddingMode.PKCS7;
                aesProvider.Mode = CipherMode.CBC;
                aesProvider.Key = keyBytes;
                aesProvider.IV = keyBytes;
                ICryptoTransform cryptoTransform = aesProvider.CreateDecryptor();

                // A wrong key or altered ciphertext can make the padding check fail and throw a
                // CryptographicException.
                return cryptoTransform.TransformFinalBlock(inputBuffer: dataAsCryptedByteArray, inputOffset: 0, inputCount: dataAsCryptedByteArray.Length);
            }
        }

        public string DecryptToString(string cryptedDataAsBase64, byte[] keyBytes)
        {
            // Restores the standard Base64 alphabet before decoding, and malformed input throws a
            // FormatException.
            byte[] cryptedBase64Array = System.Convert.FromBase64String(s: cryptedDataAsBase64
                .Replace('-', '+')
                .Replace('_', '/')
                .Replace(',', '='))
            ;

            var deccryptedByteDataArray = Decrypt(dataAsCryptedByteArray: cryptedBase64Array, keyBytes: keyBytes);
            var deccryptedStringData = Encoding.UTF8.GetString(deccryptedByteDataArray);

            return deccryptedStringData;
        }

        public Dictionary<string, string> DecryptToDictionary(string cryptedDataAsBase64, byte[] keyBytes)
        {
            var dataAsDictioanry = DecryptToString(cryptedDataAsBase64, keyBytes);

            var dict = new Dictionary<string, string>();

            var splits = dataAsDictioanry.Split('|');
            foreach (var keyValue in splits)
            {
                var splitKeyValue = keyValue.Split('+');
                // More than two parts means the value itself contained '+', so the parts after the
                // key are joined again with '+'. For example, "k+a+b" gives key "k" and value
                // "a+b".
                if (splitKeyValue.Length > 2)
                {
                    var value = "";
                    for (int i = 1; i < splitKeyValue.Length; i++)
                    {
                        if (i + 1 < splitKeyValue.Length)
                        {
                            value = value + splitKeyValue[i] + "+";
                        }
                        else
                        {
                            value += splitKeyValue[i];
                        }
                    }
                    // Dictionary.Add throws if a key occurs twice.
                    dict.Add(key: splitKeyValue[0], value);
                }
                else
                {
                    dict.Add(key: splitKeyValue[0], value: splitKeyValue[1]);
                }

            }

            return dict;
        }

    }
}
