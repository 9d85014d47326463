namespace ZENSANIA.BasicHelpers.Helpers;

public static class StringFormatHelper
{
    /// <summary>
    /// Joins the parts with the separator, leaving out null and blank parts, so no separator
    /// stands at an end or twice. Gives an empty string when no part has text.
    /// </summary>
    public static string SecureJoin(string separator, params string[] parts)
    {
        if (parts == null)
            return string.Empty;
        return string.Join(separator, parts.Where(part => !string.IsNullOrWhiteSpace(part)));
    }
}
