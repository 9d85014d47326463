/*
 * Scope of a database export. All is an alias equal to Complete (0).
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [IsScriptRelevant]
    public enum DatabaseExportMode
    {
        Complete,
        MasterData,
        Custom,
        All = Complete
    }
}
