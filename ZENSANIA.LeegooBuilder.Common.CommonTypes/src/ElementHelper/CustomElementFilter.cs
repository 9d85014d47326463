/*
 * Serializable, script-relevant filter holding a list of internal element IDs; the list starts
 * null.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ElementHelper
{
    [IsScriptRelevant]
    [Serializable]
    public class CustomElementFilter
    {
        public List<Guid> InternalElementIds { get; set; }
    }
}
