using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace ZENSANIA.FileManagementHelper.Helper;

/// <summary>
/// A zip archive stored encrypted: AES-256-CBC with a key derived from the given key text
/// (PBKDF2-SHA256), the random IV in front of the cipher bytes.
/// </summary>
public static class CryptedArchive
{
    private static readonly byte[] Salt = Encoding.UTF8.GetBytes("ZENSANIA.CryptedArchive");
    private const int Iterations = 100_000;

    /// <summary>
    /// A new archive to write to; disposing it encrypts the archive into <paramref name="output"/>.
    /// </summary>
    public static ZipArchive Create(Stream output, string key)
    {
        return new EncryptingZipArchive(new MemoryStream(), output, key);
    }

    /// <summary>
    /// Decrypts <paramref name="input"/> and opens the archive for reading; a wrong key throws.
    /// </summary>
    public static ZipArchive Open(Stream input, string key)
    {
        using var aes = CreateAes(key);
        var iv = new byte[16];
        input.ReadExactly(iv);
        var plain = new MemoryStream();
        using (var decryptor = aes.CreateDecryptor(aes.Key, iv))
        using (var cryptoStream = new CryptoStream(input, decryptor, CryptoStreamMode.Read, leaveOpen: true))
        {
            cryptoStream.CopyTo(plain);
        }
        plain.Position = 0;
        return new ZipArchive(plain, ZipArchiveMode.Read);
    }

    private static Aes CreateAes(string key)
    {
        var aes = Aes.Create();
        aes.Key = Rfc2898DeriveBytes.Pbkdf2(key ?? string.Empty, Salt, Iterations, HashAlgorithmName.SHA256, 32);
        return aes;
    }

    private sealed class EncryptingZipArchive : ZipArchive
    {
        private readonly MemoryStream _buffer;
        private readonly Stream _output;
        private readonly string _key;

        public EncryptingZipArchive(MemoryStream buffer, Stream output, string key)
            : base(buffer, ZipArchiveMode.Create, leaveOpen: true)
        {
            _buffer = buffer;
            _output = output;
            _key = key;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposing)
                return;

            using var aes = CreateAes(_key);
            aes.GenerateIV();
            _output.Write(aes.IV);
            using (var encryptor = aes.CreateEncryptor())
            using (var cryptoStream = new CryptoStream(_output, encryptor, CryptoStreamMode.Write, leaveOpen: true))
            {
                _buffer.Position = 0;
                _buffer.CopyTo(cryptoStream);
            }
            _buffer.Dispose();
        }
    }
}
