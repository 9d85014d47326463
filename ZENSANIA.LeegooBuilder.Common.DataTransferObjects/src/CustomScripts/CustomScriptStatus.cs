namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;

/// <summary>
/// Values follow declaration order from 0, so reordering changes any stored number.
/// </summary>
[IsScriptRelevant]
public enum CustomScriptStatus
{
    None,
    Editing,
    Release,
    History,
    // states callers use beyond the four above
    Signed = 4,
    NewInstance = 5,
    Locked = 6
}
