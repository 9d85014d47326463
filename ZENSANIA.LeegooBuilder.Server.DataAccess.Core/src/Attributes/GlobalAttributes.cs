/*
 * Wraps GlobalAttribute objects in a LeegooBuilderContainer collection type, which can be built
 * empty, from a list or from any sequence.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes
{
	[IsScriptRelevant]
	public class GlobalAttributes : LeegooBuilderContainer<GlobalAttribute>
	{
		public GlobalAttributes() { }
		/// <summary>
		/// Passes the list straight to the base container constructor.
		/// </summary>
		public GlobalAttributes(List<GlobalAttribute> list) : base(list) { }
		public GlobalAttributes(IEnumerable<GlobalAttribute> collection) : base(collection) { }
	}
}
