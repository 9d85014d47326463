/*
 * Holds GUI definitions as a tree and keeps each item's ParentGUIDefinitionID and SequentialNumber
 * consistent with where the item sits. The tree base calls the two overrides when a node's value
 * is replaced or a child is added or deleted. Both overrides return at once while the tree is
 * deserializing or loading, so stored ids and numbers are left as read. Each handled change ends
 * by renumbering every item, and each write goes through the items' tracked setters.
 */
using System;
using System.Linq;
// using ZENSANIA.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
    public class GUIDefinitions : TreeStructure<GUIDefinition>
    {
        protected override void OnValueChanged(TreeStructureEventArgs<GUIDefinition> e)
        {
            var tsi = e.TreeItem;
            if (IsDeserializing) return;
            if (IsLoading) return;
            if (e.Change == ETreeItemEvent.ValueChanged)
            {
                var val = tsi.Value;
                // Re-points the replaced node's children to the new value's key.
                foreach (var c in tsi.Children)
                    c.Value.ParentGUIDefinitionID = val.ConfiguratorGUIDefinitionID;

                // Items directly under the root store a null parent id, while deeper items store
                // their parent's key.
                if (tsi.Parent.IsRoot)
                    val.ParentGUIDefinitionID = null;
                else
                    val.ParentGUIDefinitionID = tsi.Parent.Value.ConfiguratorGUIDefinitionID;

                ReorderSequentialNumber();
            }
        }

        protected override void OnTreeItemChanged(TreeStructureEventArgs<GUIDefinition> e)
        {
            if (IsDeserializing) return;
            if (IsLoading) return;
            TreeStructureItem<GUIDefinition> tsi = e.TreeItem;

            if (e.Change == ETreeItemEvent.ChildAdded)
            {
                var gUIDefinition = tsi.Children[e.Index].Value;
                // Children of the root store a null parent; nested children get their parent's
                // id here.
                if (!tsi.IsRoot)
                    gUIDefinition.ParentGUIDefinitionID = tsi.Value.ConfiguratorGUIDefinitionID;
                else
                    gUIDefinition.ParentGUIDefinitionID = null;

                ReorderSequentialNumber();
                return;
            }

            if (e.Change == ETreeItemEvent.ChildDeleted)
            {
                ReorderSequentialNumber();
            }
        }

        public void ReorderSequentialNumber()
        {
            int seq = 1;
            // Skips the first item the enumerator yields and numbers the rest 1, 2, 3 in
            // enumeration order; with five items yielded, the last four get 1 to 4. Every call
            // rewrites all numbers, so gaps left by a deletion close.
            foreach(var gUIDefinition in Root.RootTreeItem.DepthFirstTreeItemEnumerator.Skip(1))
            {
                gUIDefinition.Value.SequentialNumber = seq;
                seq++;
            }
        }

        public GUIDefinitions() { }

        public GUIDefinitions(GUIDefinition rootItemValue) : base(rootItemValue) { }
    }
}
