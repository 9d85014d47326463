/*
 * Says whether material item info comes from a component or an element.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [IsScriptRelevant]
    public enum MaterialItemInfoSource
    {
        Component,
        Element,
    }
}
