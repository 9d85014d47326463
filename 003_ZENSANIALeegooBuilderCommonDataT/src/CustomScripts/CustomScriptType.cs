namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;

/// <summary>
/// Unknown is 0, so an unset field reads as Unknown rather than a real kind.
/// </summary>
[IsScriptRelevant]
public enum CustomScriptType
{
    Unknown,
    Configurator,
    Element,
    ProgramEvent,
    UserScript,
    Snippet,
    ScriptHelper
}
