using System.Globalization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.ScriptingExtensions.Parameters;

/// <summary>
/// Options that control text substitution for a language and culture.
/// </summary>
[IsScriptRelevant]
public class SubstitutionSettings
{
    /// <summary>
    /// Gets or sets the language.
    /// </summary>
    /// <value>
    /// The language.
    /// </value>
    public string Language { get; set; }

    /// <summary>
    /// Gets or sets the culture information.
    /// </summary>
    /// <value>
    /// The culture information.
    /// </value>
    public CultureInfo Culture { get; set; }

    /// <summary>
    /// Specifies whether comments should be removed from the string
    /// </summary>
    /// <value>
    /// <c>true</c> if comments should be removed; otherwise, <c>false</c>.
    /// </value>
    public bool RemoveComments { get; set; }
}
