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
    // The other names callers use: the same three states, then states of their own.
    Released = Release, Live = Release, Productive = Release, PUBLISHED = Release, Active = Release, Approved = Release,
    DEVELOPMENT = Editing, Coding = Editing, Test = Editing, Testing = Editing, InTest = Editing, ToBeApproved = Editing,
    Archived = History, Archive = History, Inactive = History, Invalid = History,
    Signed = 4,
    NewInstance = 5,
    Locked = 6
}
