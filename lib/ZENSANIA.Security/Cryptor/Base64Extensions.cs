using System.Text;

namespace ZENSANIA.Cryptor;

public static class Base64Extensions
{
    /// <summary>The UTF-8 bytes of the text as Base64.</summary>
    public static string EncodeBase64(this string text)
    {
        return text == null ? null : Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
    }

    /// <summary>Reverses <see cref="EncodeBase64"/>.</summary>
    public static string DecodeBase64(this string base64)
    {
        return base64 == null ? null : Encoding.UTF8.GetString(Convert.FromBase64String(base64));
    }
}
