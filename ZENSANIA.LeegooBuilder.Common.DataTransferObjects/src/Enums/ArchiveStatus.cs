/*
 * Archive states of a proposal; Archiving aliases CurrentlyArchiving, so both are 3.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
    [IsScriptRelevant]
    public enum ArchiveStatus
    {
        None = 0,
        MarkedForArchiving = 1,
        RestoredFromArchive = 2,
        CurrentlyArchiving = 3,
        Archiving = CurrentlyArchiving
    }
}
