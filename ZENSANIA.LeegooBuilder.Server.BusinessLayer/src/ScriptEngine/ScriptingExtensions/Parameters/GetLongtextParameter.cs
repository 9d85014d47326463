using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.ScriptingExtensions.Parameters;

/// <summary>
/// Carries the arguments needed to request a long text for one configuration item.
/// </summary>
[IsScriptRelevant]
public class GetLongtextParameter
{
    /// <summary>
    /// Gets or sets the configuration item.
    /// </summary>
    /// <value>
    /// The configuration item.
    /// </value>
    public ConfigurationItem ConfigurationItem { get; set; }

    /// <summary>
    /// Gets or sets the type of the text element.
    /// </summary>
    /// <value>
    /// The type of the text element.
    /// </value>
    public int TextElementType { get; set; }

    /// <summary>
    /// Gets or sets the language.
    /// </summary>
    /// <value>
    /// The language.
    /// </value>
    public string Language { get; set; }
}
