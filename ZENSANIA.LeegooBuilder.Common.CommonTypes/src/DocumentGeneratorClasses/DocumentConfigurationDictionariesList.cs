/*
 * Numbers a proposal's configuration tree nodes in depth-first order and indexes each node that
 * has a Value both by its component ID and by that number.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
	using System;
	using System.Collections.Generic;

	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

	public class DocumentConfigurationDictionariesList
	{
		public readonly SortedDictionary<Guid, int> ComponentIDAbsoluteIndexList = new SortedDictionary<Guid, int>();

		public readonly Dictionary<int, TreeStructureItem<ConfigurationItem>> AbsoluteIndexTreeStructureItemList = new Dictionary<int, TreeStructureItem<ConfigurationItem>>();

		public void CreateDictionaryList(Proposal dokuProposal)
		{
			var index = 0;
			foreach (var item in dokuProposal.Configuration.Root.RootTreeItem.DepthFirstTreeItemEnumerator)
			{
				// Nodes with a null Value still use up an index, so the numbers can have gaps.
				if (item.Value != null)
				{
					// Add throws on a repeated ComponentID, and on a second call, because the maps
					// are never cleared.
					this.ComponentIDAbsoluteIndexList.Add(item.Value.ComponentID, index);
					this.AbsoluteIndexTreeStructureItemList.Add(index, item);
				}
				index++;
			}
		}
	}
}
