/*
 * Source-generated regexes for matching any newline form and for substitution terms.
 */
using System.Text.RegularExpressions;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;

public partial class RegexHelper
{
    // ReSharper disable once MemberCanBePrivate.Global
    [GeneratedRegex(@"\r\n|\n|\r")]
    public static partial Regex OsIndependentNewLineRegex();

    /// <summary>
    /// Lazily captures the text between each "&lt;|" and the nearest following "|&gt;".
    /// </summary>
    [GeneratedRegex("<\\|(.*?)\\|>")]
    public static partial Regex SubstitutionTermRegex();
}
