using System.Text;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions
{
    public static class StringConversionExtensions
    {
        public static Guid ToGuid(this string text)
        {
            return Guid.Parse(text);
        }

        /// <summary>
        /// Encodes the text as UTF-8 in base64; null or empty stays as it is.
        /// </summary>
        public static string StringToBase64(this string text)
        {
            return string.IsNullOrEmpty(text) ? text : Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// Decodes base64 holding UTF-8 text; null or empty stays as it is.
        /// </summary>
        public static string Base64ToString(this string base64)
        {
            return string.IsNullOrEmpty(base64) ? base64 : Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }

        /// <summary>
        /// Splits at the separator, dropping empty parts.
        /// </summary>
        public static string[] SplitText(this string text, string separator)
        {
            return string.IsNullOrEmpty(text) ? [] : text.Split(separator, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
