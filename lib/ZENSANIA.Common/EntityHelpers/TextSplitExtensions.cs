using System.Text;

namespace ZENSANIA.EntityHelpers;

public static class TextSplitExtensions
{
    /// <summary>
    /// Splits at any of the separators, dropping empty parts. A text wholly in double quotes is
    /// one part (without the quotes); null or empty gives no parts.
    /// </summary>
    public static string[] SplitText(this string text, params char[] separators)
    {
        if (string.IsNullOrEmpty(text))
            return Array.Empty<string>();
        if (text.Length > 1 && text.StartsWith('"') && text.EndsWith('"'))
            return new[] { text.Trim('"') };
        return text.Split(separators, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>Splits at any of the separators outside double quotes; empty parts are kept.</summary>
    public static string[] SplitTextIgnoreQuotedParts(this string text, params char[] separators)
    {
        if (text == null)
            return Array.Empty<string>();
        if (text.IndexOfAny(separators) < 0)
            return new[] { text };

        var result = new List<string>();
        var item = new StringBuilder();
        bool insideQuotes = false;
        foreach (char c in text)
        {
            if (c == '"')
                insideQuotes = !insideQuotes;
            if (!insideQuotes && separators.Contains(c))
            {
                result.Add(item.ToString());
                item.Clear();
            }
            else
            {
                item.Append(c);
            }
        }
        result.Add(item.ToString());
        return result.ToArray();
    }
}
