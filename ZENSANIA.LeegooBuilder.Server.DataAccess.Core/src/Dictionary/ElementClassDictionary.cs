/*
 * Defines two typed collections, one holding ElementClassDictionaryEntry objects and one holding
 * ElementDictionaryEntry objects. Each is a LeegooBuilderContainer of its entry type, and its
 * constructors either start it empty or pass a list or any sequence of entries straight to the
 * base container.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary
{
    using ZENSANIA.LeegooBuilder.Server.DataAccess;
    public  class ElementClassDictionary : LeegooBuilderContainer<ElementClassDictionaryEntry>
    {
        public ElementClassDictionary()
        {
        }
        public ElementClassDictionary(List<ElementClassDictionaryEntry> list) : base(list) { }
        public ElementClassDictionary(IEnumerable<ElementClassDictionaryEntry> collection) : base(collection) { }
    }

    public class ElementDictionaryEntries : LeegooBuilderContainer<ElementDictionaryEntry>
    {
        public ElementDictionaryEntries()
        {
        }
        public ElementDictionaryEntries(List<ElementDictionaryEntry> list) : base(list) { }
        public ElementDictionaryEntries(IEnumerable<ElementDictionaryEntry> collection) : base(collection) { }
    }

}
