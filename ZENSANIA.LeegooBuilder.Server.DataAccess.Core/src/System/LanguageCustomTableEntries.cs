/*
 * Typed LeegooBuilderContainer of LanguageCustomTableEntry items; each constructor passes an empty
 * start, a List or any sequence to the base.
 */
using System.Collections.Generic;
// using ZENSANIA.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    public class LanguageCustomTableEntries : LeegooBuilderContainer<LanguageCustomTableEntry>
    {
        public LanguageCustomTableEntries()
        {
        }

        public LanguageCustomTableEntries(List<LanguageCustomTableEntry> list) : base(list)
        {
        }

        public LanguageCustomTableEntries(IEnumerable<LanguageCustomTableEntry> collection) : base(collection)
        {
        }
    }
}
