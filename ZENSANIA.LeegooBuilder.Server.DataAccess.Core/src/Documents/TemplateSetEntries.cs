/*
 * A typed container of TemplateSetEntry items; each constructor with an argument passes a list or
 * any sequence on to the LeegooBuilderContainer base.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    public class TemplateSetEntries : LeegooBuilderContainer<TemplateSetEntry>
    {
        public TemplateSetEntries()
        {
        }

        public TemplateSetEntries(List<TemplateSetEntry> list) : base(list)
        {
        }

        public TemplateSetEntries(IEnumerable<TemplateSetEntry> collection) : base(collection)
        {
        }
    }
}
