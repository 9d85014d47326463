/*
 * A container of ElementDocumentItem objects; its three constructors build it empty or from a list
 * or a sequence.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
	public class ElementDocuments : LeegooBuilderContainer<ElementDocumentItem>
	{
		public ElementDocuments()
		{
		}

		public ElementDocuments(List<ElementDocumentItem> list) : base(list)
		{
		}

		public ElementDocuments(IEnumerable<ElementDocumentItem> collection) : base(collection)
		{
		}
	}
}
