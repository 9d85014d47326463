using System.ComponentModel;
using System.Reflection;
using System.Text;

namespace ZENSANIA.BasicHelpers.Extensions;

public static class StringExtensions
{
    /// <summary>True when <paramref name="text"/> occurs in <paramref name="other"/>.</summary>
    public static bool IsIn(this string text, string other)
    {
        return text != null && other != null && other.Contains(text, StringComparison.Ordinal);
    }

    /// <summary>Replaces only the first occurrence of <paramref name="search"/>.</summary>
    public static string ReplaceFirst(this string text, string search, string replace)
    {
        if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(search))
            return text;
        int position = text.IndexOf(search, StringComparison.Ordinal);
        if (position < 0)
            return text;
        return text.Substring(0, position) + replace + text.Substring(position + search.Length);
    }

    /// <summary>Replaces only the first occurrence of <paramref name="search"/>, compared as <paramref name="comparison"/> says.</summary>
    public static string ReplaceFirst(this string text, string search, string replace, StringComparison comparison)
    {
        if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(search))
            return text;
        int position = text.IndexOf(search, comparison);
        if (position < 0)
            return text;
        return text.Substring(0, position) + replace + text.Substring(position + search.Length);
    }

    /// <summary>Replaces only the last occurrence of <paramref name="search"/>.</summary>
    public static string ReplaceLast(this string text, string search, string replace)
    {
        if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(search))
            return text;
        int position = text.LastIndexOf(search, StringComparison.Ordinal);
        if (position < 0)
            return text;
        return text.Substring(0, position) + replace + text.Substring(position + search.Length);
    }

    /// <summary>
    /// True when the text stands for "no value": null, blank, or an empty HTML/RTF body
    /// (markup with no visible text).
    /// </summary>
    public static bool CorrespondsToEmptyValue(this string text)
    {
        if (string.IsNullOrWhiteSpace(text))
            return true;
        var trimmed = text.Trim();
        if (trimmed.StartsWith("<", StringComparison.Ordinal))
        {
            var withoutTags = System.Text.RegularExpressions.Regex.Replace(trimmed, "<[^>]*>", string.Empty);
            return string.IsNullOrWhiteSpace(System.Net.WebUtility.HtmlDecode(withoutTags).Replace('\u00A0', ' '));
        }
        return false;
    }

    /// <summary>The UTF-8 bytes of the text.</summary>
    public static byte[] ToByteArray(this string text)
    {
        return text == null ? null : Encoding.UTF8.GetBytes(text);
    }

    /// <summary>
    /// The enum value whose [Description] (or, failing that, name) equals the text, ignoring
    /// case. Throws when none matches.
    /// </summary>
    public static T GetValueFromDescription<T>(this string description) where T : struct, Enum
    {
        foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            var attribute = field.GetCustomAttribute<DescriptionAttribute>();
            if (attribute != null && string.Equals(attribute.Description, description, StringComparison.OrdinalIgnoreCase))
                return (T)field.GetValue(null);
        }
        foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            if (string.Equals(field.Name, description, StringComparison.OrdinalIgnoreCase))
                return (T)field.GetValue(null);
        }
        throw new ArgumentException($"No value of {typeof(T).Name} has the description '{description}'.", nameof(description));
    }
}
