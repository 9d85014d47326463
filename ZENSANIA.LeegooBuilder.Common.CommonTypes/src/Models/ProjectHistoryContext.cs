/*
 * Context for project history. Unknown has value 0, so it is the default.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [IsScriptRelevant]
    public enum ProjectHistoryContext
    {
        Unknown,
        ProjectEditor,
        None
    }
}
