/*
 * Template kind, with fixed values 0 to 2: generated, external or merged.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper
{
    /// <summary>
    /// Analog to databasesolution
    /// </summary>
    [IsScriptRelevant]
    public enum TemplateTypeEnums
    {
        Generated = 0,
        External = 1,
        Merged = 2,
    }
}
