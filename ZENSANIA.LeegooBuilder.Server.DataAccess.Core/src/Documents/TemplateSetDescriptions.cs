/*
 * A typed container of TemplateSetDescriptionItem entries; each constructor with an argument
 * passes a list or any sequence on to the LeegooBuilderContainer base.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    public class TemplateSetDescriptions : LeegooBuilderContainer<TemplateSetDescriptionItem>
    {
        public TemplateSetDescriptions()
        {
        }

        public TemplateSetDescriptions(List<TemplateSetDescriptionItem> list) : base(list)
        {
        }

        public TemplateSetDescriptions(IEnumerable<TemplateSetDescriptionItem> collection) : base(collection)
        {
        }
    }
}
