/*
 * Records whether a custom script was exported, and to which target.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;

public enum CustomScriptExportStatus
{
    None,
    ExportedToUser,
    ExportedToZensania,
}
