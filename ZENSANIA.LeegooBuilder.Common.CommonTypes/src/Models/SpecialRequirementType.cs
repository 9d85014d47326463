/*
 * Severity level of a special requirement: information, warning or error.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [IsScriptRelevant]
    public enum SpecialRequirementType
    {
        Information,
        Warning,
        Error
    }
}
