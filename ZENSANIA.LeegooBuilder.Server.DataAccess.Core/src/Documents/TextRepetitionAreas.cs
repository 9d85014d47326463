/*
 * Typed collection of TextRepetitionAreaItem objects. Its three constructors hand nothing, a List
 * or an IEnumerable unchanged to the LeegooBuilderContainer base.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    public class TextRepetitionAreas : LeegooBuilderContainer<TextRepetitionAreaItem>
    {
        public TextRepetitionAreas()
            : base()
        { 
        
        }

        public TextRepetitionAreas(List<TextRepetitionAreaItem> list)
            : base(list)
        {
        }

        public TextRepetitionAreas(IEnumerable<TextRepetitionAreaItem> collection)
            : base(collection)
        { 
        }
    }
}
