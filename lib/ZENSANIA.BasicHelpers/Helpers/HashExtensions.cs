using System.Security.Cryptography;

namespace ZENSANIA.BasicHelpers.Helpers;

public static class HashExtensions
{
    /// <summary>The MD5 hash of the bytes as lower-case hex text.</summary>
    public static string Md5Hash(this byte[] data)
    {
        if (data == null)
            return null;
        return Convert.ToHexString(MD5.HashData(data)).ToLowerInvariant();
    }
}
