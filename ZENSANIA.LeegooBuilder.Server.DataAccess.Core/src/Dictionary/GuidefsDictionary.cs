/*
 * A typed container of GuidefsDictionaryEntry objects whose constructors pass nothing, a list or
 * any sequence straight to the LeegooBuilderContainer base.
 */
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary
{
    public class GuidefsDictionary : LeegooBuilderContainer<GuidefsDictionaryEntry>
    {
        public GuidefsDictionary() { }
        public GuidefsDictionary(List<GuidefsDictionaryEntry> list) : base(list)
        { }

        public GuidefsDictionary(IEnumerable<GuidefsDictionaryEntry> collection) : base(collection) { }
    }


   
}
