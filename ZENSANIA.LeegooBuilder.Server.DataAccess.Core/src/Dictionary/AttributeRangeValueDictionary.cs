/*
 * Typed collection of AttributeRangeValueDictionaryEntry objects. Its three constructors add no
 * behaviour of their own: they forward nothing, a List or any IEnumerable to the
 * LeegooBuilderContainer base.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary
{
    public class AttributeRangeValueDictionary : LeegooBuilderContainer<AttributeRangeValueDictionaryEntry>
    {
        public AttributeRangeValueDictionary()
            : base()
        { 
        
        }

        public AttributeRangeValueDictionary(List<AttributeRangeValueDictionaryEntry> list)
            : base(list)
        {
        }

        public AttributeRangeValueDictionary(IEnumerable<AttributeRangeValueDictionaryEntry> collection)
            : base(collection)
        { 
        }
    }
}
