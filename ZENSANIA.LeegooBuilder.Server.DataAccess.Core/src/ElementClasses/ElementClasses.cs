/*
 * Keeps a tree of ElementClassItem values consistent while it is edited. When a child is added or
 * a node's value is replaced, parent classification IDs are rewritten from the tree's shape. After
 * any add, delete or value change, every node below the root is renumbered in depth-first order.
 * Both handlers do nothing while the tree is loading or deserializing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses
{
    [IsScriptRelevant]
    public  class ElementClasses : ZENSANIA.LeegooBuilder.Server.DataAccess.Core.TreeStructure<ElementClassItem>
	{
		protected override void OnValueChanged(TreeStructureEventArgs<ElementClassItem> e)
		{
			var eventTreeItem = e.TreeItem;
			
			if (IsDeserializing)
				return;
			
			if (IsLoading)
				return;
			
			if (e.Change == ETreeItemEvent.ValueChanged)
			{
				var item = eventTreeItem.Value;
					// The children now point at the replacement value's ID.
					foreach (var child in eventTreeItem.Children)
                        child.Value.ParentInternalClassificationID = item.InternalClassificationID;

				// Nodes directly under the root get a null parent ID rather than the root value's
				// ID.
				if (eventTreeItem.Parent.IsRoot)
                    item.ParentInternalClassificationID = null;
                else
                    item.ParentInternalClassificationID = eventTreeItem.Parent.Value.InternalClassificationID;

				ReorderSequentialNumber();
			}
		}

		protected override void OnTreeItemChanged(TreeStructureEventArgs<ElementClassItem> e)
		{
			if (IsDeserializing)
				return;
			
			if (IsLoading)
				return;
			
			TreeStructureItem<ElementClassItem> treeItem = e.TreeItem;
			
			if (e.Change == ETreeItemEvent.ChildAdded)
			{
				var childElement = treeItem.Children[e.Index].Value;
				// Root children get a null parent ID; children of real nodes receive the parent's ID.
				if (!treeItem.IsRoot)
					childElement.ParentInternalClassificationID = treeItem.Value.InternalClassificationID;
				else
					childElement.ParentInternalClassificationID = null;

				ReorderSequentialNumber();
			}
			else if (e.Change == ETreeItemEvent.ChildDeleted)
			{
				ReorderSequentialNumber();
			}
		}

		private void ReorderSequentialNumber()
		{
			// Skip(1) leaves out the root itself, and each other node gets its AbsoluteIndex plus
			// one, so a node with AbsoluteIndex 0 gets SequentialNumber 1.
			foreach (TreeStructureItem<ElementClassItem> node in Root.RootTreeItem.DepthFirstTreeItemEnumerator.Skip(1))
			{
				node.Value.SequentialNumber = node.AbsoluteIndex + 1;
			}
		}

		/// <summary>
		/// Ignored by serialization, since it is recomputed from the tree on every read.
		/// </summary>
		[IgnoreDataMember]
		public IEnumerable<ElementClassItem> InDepth
		{
			get
			{
				return Root.RootTreeItem.DepthFirstEnumerator.Skip(1);
			}
		}

	    public ElementClasses()
	    {
	    }

	    public ElementClasses(ElementClassItem rootItemValue) : base(rootItemValue)
	    {
	    }
	}
}
