/*
 * Typed collection of AttributeDictionaryEntry objects. Its three constructors do nothing
 * themselves: they pass nothing, a List or any IEnumerable straight to the LeegooBuilderContainer
 * base.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary
{
    public class AttributeDictionary : LeegooBuilderContainer<AttributeDictionaryEntry>
    {
        public AttributeDictionary()
            : base()
        { 
        
        }

        public AttributeDictionary(List<AttributeDictionaryEntry> list)
            : base(list)
        {
        }

        public AttributeDictionary(IEnumerable<AttributeDictionaryEntry> collection)
            : base(collection)
        { 
        }
    }
}
