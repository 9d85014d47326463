/*
 * Typed container of ElementExternalDocument entities; its three constructors create an empty
 * container or pass a list or sequence straight to the LeegooBuilderContainer base without adding
 * anything.
 */
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    public class ElementExternalDocuments : LeegooBuilderContainer<ElementExternalDocument>
    {
        public ElementExternalDocuments()
            : base()
        {
        }

        public ElementExternalDocuments(List<ElementExternalDocument> list)
            : base(list)
        {
        }

        public ElementExternalDocuments(IEnumerable<ElementExternalDocument> collection)
            : base(collection)
        {
        }
    }
}
