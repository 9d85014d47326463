/*
 * Two-state lock flag for a custom script; None is zero.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;

[IsScriptRelevant]
public enum CustomScriptLockedStatus
{
    None,
    Locked
}
