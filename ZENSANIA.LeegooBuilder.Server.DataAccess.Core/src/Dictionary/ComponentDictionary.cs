// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Core.Dictionary;
using System.Collections.Generic;
using ZENSANIA.DataTransfer;

#nullable enable
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary
{
	/// <summary>
	/// Typed container of ComponentDictionaryEntry items that adds nothing of its own; all three
	/// constructors hand their arguments directly to LeegooBuilderContainer.
	/// </summary>
	public class ComponentDictionary : LeegooBuilderContainer<ComponentDictionaryEntry>
	{
		public ComponentDictionary() { }
		public ComponentDictionary(List<ComponentDictionaryEntry> list) : base(list) { }
		public ComponentDictionary(IEnumerable<ComponentDictionaryEntry> collection) : base(collection) { }
	}
}
#nullable restore
