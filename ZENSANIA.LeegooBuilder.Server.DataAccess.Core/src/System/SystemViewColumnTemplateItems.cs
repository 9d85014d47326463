/*
 * A named LeegooBuilderContainer of SystemViewColumnTemplateItem objects. Each constructor only
 * forwards to the matching base constructor: empty, from a list, or from any sequence.
 */
using Z.ExtensionMethods;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    public class SystemViewColumnTemplateItems : LeegooBuilderContainer<SystemViewColumnTemplateItem>
    {
        public SystemViewColumnTemplateItems()
        {
        }

        public SystemViewColumnTemplateItems(global::System.Collections.Generic.List<SystemViewColumnTemplateItem> list)
            : base(list)
        {
        }

        public SystemViewColumnTemplateItems(global::System.Collections.Generic.IEnumerable<SystemViewColumnTemplateItem> collection)
            : base(collection)
        {
        }
    }
}
