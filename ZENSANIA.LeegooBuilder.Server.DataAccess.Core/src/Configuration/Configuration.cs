/*
 * Holds a tree of ConfigurationItem values on top of TreeStructure and reacts to tree events. On
 * each event it keeps every item's ParentID, its Posi within its siblings, the quantity totals and
 * its back-reference to its tree node consistent. While deserializing or loading, the events only
 * restore the back-references. Clone makes a deep copy by passing the root node through
 * DataContractSerializer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using System.Runtime.Serialization;
using System.IO;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

[IsScriptRelevant]
public class Configuration : TreeStructure<ConfigurationItem>, ICloneable
{
	public object Clone()
	{
		// PreserveObjectReferences keeps shared references and parent/child cycles intact in the
		// copy. The unlimited item count keeps large trees from hitting the serializer's
		// object-graph quota.
		var settings = new DataContractSerializerSettings
		{
			MaxItemsInObjectGraph = int.MaxValue,
			IgnoreExtensionDataObject = false,
			PreserveObjectReferences = true,
		};

		var serializer = new DataContractSerializer(typeof(TreeStructureItem<ConfigurationItem>), settings);
		object cloneResult;

		using (var ms = new MemoryStream())
		{
			serializer.WriteObject(ms, Root.RootTreeItem);
			ms.Position = 0;

			cloneResult = serializer.ReadObject(ms);
		}

		// The copy is wrapped in a new Configuration, so IsDummyConfiguration is false,
		// LoadedDescriptions starts empty and LongtextKeyInfo is null, whatever the source held.
		return new Configuration(cloneResult as TreeStructureItem<ConfigurationItem>);
	}

	public HashSet<string> LoadedDescriptions { get; } = [];

	public Configuration(TreeStructureItem<ConfigurationItem> rootItem) : base(rootItem)
	{
		IsDummyConfiguration = false;
	}

	public Configuration(bool isDummyConfiguration) : this()
	{
		IsDummyConfiguration = isDummyConfiguration;
	}

	protected override void OnValueChanged(TreeStructureEventArgs<ConfigurationItem> e)
	{
		var treeItem = e.TreeItem;
		if (IsDeserializing)
		{
			return;
		}

		if (IsLoading)
		{
			return;
		}

		// When a node's value is replaced, its children are re-parented to the new ComponentID.
		// The node's own ParentID becomes null directly under the root, or the parent's
		// ComponentID otherwise. Quantities and sibling positions are then recomputed.
		if (e.Change == ETreeItemEvent.ValueChanged)
		{
			var configItem = treeItem.Value;

			foreach (var child in treeItem.Children)
				child.Value.ParentID = configItem.ComponentID;
			if (treeItem.Parent.IsRoot)
				configItem.ParentID = null;
			else
				configItem.ParentID = treeItem.Parent.Value.ComponentID;

			ConfigurationItemHelper.ChangeQuantityTotal(treeItem);
			ReorderPosi(treeItem.Siblings);
		}
	}

	protected override void OnTreeItemChanged(TreeStructureEventArgs<ConfigurationItem> e)
	{
		var treeItem = e.TreeItem;
		// Once deserialization reaches the root, every node below it gets its value's TreeItem
		// back-reference restored. The hidden root node itself is skipped.
		if (IsDeserializing && treeItem.IsRoot)
		{
			foreach (var item in treeItem.DepthFirstTreeItemEnumerator.Skip(1))
				item.Value.TreeItem = item;
			return;
		}

		if (IsLoading)
		{
			if (e.Change == ETreeItemEvent.ChildAdded)
			{
				var childTreeItem = treeItem.Children[e.Index];
				if (childTreeItem.Value != null)
					childTreeItem.Value.TreeItem = childTreeItem;
			}

			return;
		}

		// A newly added child is bound to its node and parented. Children added directly under the
		// root keep their ParentID. Then totals and sibling positions are refreshed, and so is the
		// parent's price-list validity.
		if (e.Change == ETreeItemEvent.ChildAdded)
		{
			var childTreeItem = treeItem.Children[e.Index];
			var configItem = childTreeItem.Value;
			childTreeItem.Value.TreeItem = childTreeItem;
			if (!treeItem.IsRoot)
				configItem.ParentID = treeItem.Value.ComponentID;
			ConfigurationItemHelper.ChangeQuantityTotal(childTreeItem);
			ReorderPosi(childTreeItem.Siblings);
			treeItem.Value?.RefreshPriceListValidity();
		}
		else if (e.Change == ETreeItemEvent.ChildDeleted)
		{
			// After a deletion the remaining children are renumbered from 0, so no gap is left in
			// Posi.
			ReorderPosi(treeItem.Children);
			ConfigurationItemHelper.SetSubconfigurationValidityOfParents(treeItem);
			treeItem.Value?.RefreshPriceListValidity();
		}
	}

	private void ReorderPosi(TreeStructureItemCollection<ConfigurationItem> itemCollection)
	{
		// Posi equals the index: three siblings get 0, 1 and 2.
		for (var i = 0; i < itemCollection.Count; i++)
			itemCollection[i].Value.Posi = i;
	}

	public LongtextKeyInfo LongtextKeyInfo { get; set; }

	/// <summary>
	/// If the element ID is present in this configuration (a configuration item can be linked to an element by its element ID),
	/// the element of the configuration item is returned.
	/// </summary>
	private Element FindElementByElementID(string elementID)
	{
		if (string.IsNullOrEmpty(elementID))
			return null;

		var configurationItem = FindInBreadth(x => x.Element != null && x.Element.ElementID == elementID);
		return configurationItem?.Element;
	}

	/// <summary>
	/// The hidden root node's first child holds the top configuration item. When there is no child,
	/// this is null and IsEmpty is true.
	/// </summary>
	public ConfigurationItem ROOT => Root.RootTreeItem.HasChildren ? Root.RootTreeItem.Children[0].Value : null;

	public bool IsEmpty => ROOT == null;

	public bool IsDummyConfiguration { get; set; }

	public int EditStateCount
	{
		get
		{
			var count = 0;
			// Walks the whole tree on every access, counting the items whose EditState is not
			// None.
			foreach (var configurationItem in InDepth)
			{
				if (configurationItem.EditState != EditState.None)
					count++;
			}
			return count;
		}
	}

	public Configuration()
	{
	}

	public Configuration(ConfigurationItem rootItemValue) : base(rootItemValue)
	{
	}
}
