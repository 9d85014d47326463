using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit
{
    // using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Dtos;
    // using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.DbMapping;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;

    /// <summary>
    /// Keeps each item's ParentItemID, TreeItem back-pointer and SequentialNumber consistent with
    /// its position in the tree.
    /// </summary>
    [IsScriptRelevant]
    public class ConstructionKit : TreeStructure<ConstructionKitItem>
    {
        #region Handler
        /// <summary>
        /// This Method is called after a TreeStructureItems Value was changed.
        /// Generic Types must be ORM Types
        /// </summary>
        /// <param name="e"></param>
        protected override void OnValueChanged(TreeStructureEventArgs<ConstructionKitItem> e)
        {
            var item = e.TreeItem;
            // Deserializing and repository loading restore stored parent ids and numbers, which
            // must not be recomputed.
            if (IsDeserializing)
                return;
            if (IsLoading)
                return;
            if (e.Change == ETreeItemEvent.ValueChanged)
            {
                var value = item.Value;
                // update cki-child's parent id
                foreach (var child in item.Children)
                {
                    child.Value.ParentItemID = value.MasterStructureItemID;
                }
                // update cki's parent id
                if (item.Parent.IsRoot)
                    value.ParentItemID = null;
                else
                    value.ParentItemID = item.Parent.Value.MasterStructureItemID;

                // Numbers are renumbered from zero by position, so siblings A, B, C get 0, 1, 2.
                ReorderSequentialNumber(item.Siblings);
            }
        }



        /// <summary>
        /// This Method is called after an TreeStructureItem was changed
        /// Generic Types must be ORM Types
        /// </summary>
        /// <param name="e"></param>
        protected override void OnTreeItemChanged(TreeStructureEventArgs<ConstructionKitItem> e)
        {
            var changingItem = e.TreeItem;

            // before deserialivation, root's children's TreeItem pointers are null
            // after deserialiuation, ist done here.
            if (IsDeserializing && changingItem.IsRoot)
            {
                // The root itself is skipped because it carries no value.
                foreach (var i in changingItem.DepthFirstTreeItemEnumerator.Skip(1))
                {
                    i.Value.TreeItem = i;
                }
                return;
            }
            // during repositor loading, only regsiter teh tree item 
            if (IsLoading)
            {
                if (e.Change == ETreeItemEvent.ChildAdded)
                {
                    var addedItem = changingItem.Children[e.Index];
                    if (addedItem.Value != null)
                        addedItem.Value.TreeItem = addedItem;
                }
            }
            else
            {
                if (e.Change == ETreeItemEvent.ChildAdded) // A new item was added
                {
                    var addedTreeItem = changingItem.Children[e.Index];
                    var addedCkItem = addedTreeItem.Value;
                    addedTreeItem.Value.TreeItem = addedTreeItem;
                    // A child of the root keeps its existing parent id; only deeper items are
                    // given the parent's id.
                    if (!changingItem.IsRoot)
                    {
                        addedCkItem.ParentItemID = changingItem.Value.MasterStructureItemID;
                    }
                    ReorderSequentialNumber(addedTreeItem.Siblings);
                }
                else if (e.Change == ETreeItemEvent.ChildDeleted)
                {
                    // After a delete, the remaining children are renumbered to close the gap, so
                    // 0, 2 becomes 0, 1.
                    ReorderSequentialNumber(changingItem.Children);
                }
            }
        }

        private void ReorderSequentialNumber(TreeStructureItemCollection<ConstructionKitItem> itemCollection)
        {
            for (int i = 0; i < itemCollection.Count; i++)
            {
                itemCollection[i].Value.SequentialNumber = i;
            }
        }

        /// <summary>
        /// The kit item is the first child of the hidden root, or null while the tree is empty.
        /// </summary>
        public ConstructionKitItem ROOT
        {
            get
            {
                return this.Root.RootTreeItem.HasChildren
                           ? this.Root.RootTreeItem.Children[0].Value
                           : null;
            }
        }

        #endregion

        public ConstructionKit() { }

        public ConstructionKit(ConstructionKitItem rootItemValue) : base(rootItemValue) { }

        /// <summary>Inserts the item right after its predecessor, on the predecessor's level.</summary>
        public void Insert(ConstructionKitItem source, TreeStructureItem<ConstructionKitItem> predecessor) =>
            Insert(source, predecessor, TreeStructureItemInsertMode.After);
    }
}
