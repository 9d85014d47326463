using System.Security.Cryptography;
using System.Text;

namespace ZENSANIA.Cryptor;

/// <summary>
/// Symmetric text encryption: AES-256-CBC with a key derived from a password and salt
/// (PBKDF2-SHA256), a random IV in front of the cipher text, Base64 text out.
/// Without a password the key comes from the setting CRYPTOR_DEFAULT_PASSWORD (environment),
/// else from this machine-independent default; text encrypted by other builds cannot be read.
/// </summary>
public static class Cryptor
{
    private const string DefaultSalt = "ZENSANIA.Cryptor.Salt";
    private const int Iterations = 100_000;

    private static string DefaultPassword =>
        Environment.GetEnvironmentVariable("CRYPTOR_DEFAULT_PASSWORD") is { Length: > 0 } password ? password : "ZENSANIA.Cryptor";

    public static string Encrypt(string text) => Encrypt(text, DefaultPassword, DefaultSalt);

    public static string Encrypt(string text, string password) => Encrypt(text, password, DefaultSalt);

    public static string Encrypt(string text, string password, string salt)
    {
        if (string.IsNullOrEmpty(text))
            return string.Empty;

        using var aes = CreateAes(password, salt);
        aes.GenerateIV();
        using var encryptor = aes.CreateEncryptor();
        var plain = Encoding.UTF8.GetBytes(text);
        var cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
        return Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
    }

    public static string Decrypt(string cipherText) => Decrypt(cipherText, DefaultPassword, DefaultSalt);

    public static string Decrypt(string cipherText, string password) => Decrypt(cipherText, password, DefaultSalt);

    /// <summary>Reverses <see cref="Encrypt(string, string, string)"/>; empty gives empty, a wrong key throws.</summary>
    public static string Decrypt(string cipherText, string password, string salt)
    {
        if (string.IsNullOrEmpty(cipherText))
            return string.Empty;

        var data = Convert.FromBase64String(cipherText);
        using var aes = CreateAes(password, salt);
        var iv = data.Take(16).ToArray();
        using var decryptor = aes.CreateDecryptor(aes.Key, iv);
        var plain = decryptor.TransformFinalBlock(data, 16, data.Length - 16);
        return Encoding.UTF8.GetString(plain);
    }

    private static Aes CreateAes(string password, string salt)
    {
        var aes = Aes.Create();
        aes.Key = Rfc2898DeriveBytes.Pbkdf2(password ?? string.Empty, Encoding.UTF8.GetBytes(salt ?? string.Empty), Iterations, HashAlgorithmName.SHA256, 32);
        return aes;
    }
}
