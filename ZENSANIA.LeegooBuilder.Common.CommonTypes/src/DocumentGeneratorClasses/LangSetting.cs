namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;

/// <summary>
/// Valueholder-Klasse für Syscode-Werte (Sprache).
/// </summary>
public struct LangSetting
{
    /// <summary>
    /// First and second language codes plus profile. Because this is a struct, copies are made on
    /// assignment.
    /// </summary>
    public string First { get; set; }
    public string Second { get; set; }
    public string Profile { get; set; }
}
