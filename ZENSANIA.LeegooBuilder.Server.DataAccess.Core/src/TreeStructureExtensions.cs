/*
 * Extends tree items with subtree deletion, expansion along the path to an item, sibling
 * navigation and pre-order flattening. Also builds a difference tree from two trees. NewDiffTree
 * first copies the first tree into DifferenceTreeItem nodes with only First set. It then walks the
 * second tree, pairing each child with a single same-key node at the same level under the matching
 * parent, or adding it as a Second-only node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
    /// <summary>
    ///     Some extension methods for tree structure
    /// </summary>
    [IsScriptRelevant]
    public static class TreeStructureExtensions
    {
        public static void MarkAsDeleted<T>(this TreeStructureItem<T> treeItem) where T : IObjectWithChangeTracker
        {
            // Calls MarkAsDeleted on each element that DepthFirstEnumerator yields for this item.
            CommonUtils.ForEach(treeItem.DepthFirstEnumerator, x => x.MarkAsDeleted());
        }

        public static void SetIsExpandedFromRoot<T>(this TreeStructureItem<T> item, bool value)
        {
            List<TreeStructureItem<T>> itemsFromTop = new List<TreeStructureItem<T>>();
            // Collects the item and its ancestors, excluding the root, then sets IsExpanded from
            // the topmost one down. Called on the root, it changes nothing.
            while (!item.IsRoot)
            {
                itemsFromTop.Add(item);
                item = item.Parent;
            }

            for (int i= itemsFromTop.Count - 1; i >= 0; i--)
                itemsFromTop[i].IsExpanded = value;
        }

        public static TreeStructureItem<T> NextSibling<T>(this TreeStructureItem<T> item)
        {
            if (item == null || item.Siblings == null)
                return null;

            int index = item.Siblings.IndexOf(item) + 1;
            if (index >= item.Siblings.Count)
                return null;

            return item.Siblings[index];
        }

        public static TreeStructureItem<T> PreviousSibling<T>(this TreeStructureItem<T> item)
        {
            if (item == null || item.Siblings == null)
                return null;

            int index = item.Siblings.IndexOf(item);
            // Zero covers the first sibling, and -1 covers an item not found in Siblings.
            if (index <= 0)
                return null;

            return item.Siblings[index - 1];
        }

        public static List<TreeStructureItem<T>> GetFlatList<T>(this TreeStructureItem<T> item)
        {
            List<TreeStructureItem<T>> result = new List<TreeStructureItem<T>>();
            AddItemAndSubitemsToList<T>(item, result);
            return result;
        }

        /// <summary>
        /// Pre-order: the item comes before its children, which follow in child order. A null item
        /// adds nothing, so GetFlatList(null) gives an empty list.
        /// </summary>
        private static void AddItemAndSubitemsToList<T>(TreeStructureItem<T> item, List<TreeStructureItem<T>> list)
        {
            if (item == null)
                return;
            else
            {
                // Add the current item to the list
                list.Add(item);

                // Recursively add all children
                for (int i = 0; i < item.Children.Count; ++i)
                    AddItemAndSubitemsToList(item.Children[i], list);
            }
        }

        public static DifferenceTree<T> NewDiffTree<T>(this TreeStructure<T> firstTree, TreeStructure<T> secondTree, Func<T, object> keySelector)
        {
            var result = new DifferenceTree<T>();
            FillNodesRec(result, result.Root.RootTreeItem, firstTree.Root.RootTreeItem);
            MergeRec(result, result.Root.RootTreeItem, secondTree.Root.RootTreeItem, keySelector);
            return result;
        }

        /// <summary>
        /// Copies the children of sourceItem, not sourceItem itself, into new diff nodes. Each
        /// source node goes into First, or into Second when asSecond is set.
        /// </summary>
        private static void FillNodesRec<T>(TreeStructure<DifferenceTreeItem<T>> diffTree, TreeStructureItem<DifferenceTreeItem<T>> destItem, TreeStructureItem<T> sourceItem, bool asSecond = false)
        {
            // go down recursivly
            for (int childIndex = 0; childIndex < sourceItem.Children.Count; childIndex++)
            {
                TreeStructureItem<T> childItem = sourceItem.Children[childIndex];
                var newItem = new TreeStructureItem<DifferenceTreeItem<T>>(diffTree, new DifferenceTreeItem<T> { First = (asSecond ? null : childItem), Second = (asSecond ? childItem : null) });
                destItem.Children.Add(newItem);
                FillNodesRec(diffTree, newItem, childItem, asSecond);
            }
        }

        private static void MergeRec<T>(TreeStructure<DifferenceTreeItem<T>> diffTree, TreeStructureItem<DifferenceTreeItem<T>> destItem, TreeStructureItem<T> sourceItem, Func<T, object> keySelector)
        {
            // go down recursivly
            for (int childIndex = 0; childIndex < sourceItem.Children.Count; childIndex++)
            {
                // A candidate's key comes from Second if it is already paired, otherwise from
                // First. Keys are compared with object.Equals.
                TreeStructureItem<T> childItem = sourceItem.Children[childIndex];
                // find key in destination item - the memebr may be null
                List<TreeStructureItem<DifferenceTreeItem<T>>> destMembers =
                    destItem.Children.Where(x => object.Equals(keySelector(x.Value.Second == null ? x.Value.First.Value : x.Value.Second.Value), keySelector(childItem.Value))).ToList();

                // if is not found or is found in multiple nodes the source childItem item have to be added as new diff node
                if (destMembers.Count == 0 || destMembers.Count > 1)
                {
                    // With no match, or with several nodes sharing the key, the second tree's
                    // child and its whole subtree become Second-only nodes. Example: first
                    // children with keys 1, 2 and second children with keys 2, 3 give diff
                    // children 1 (First only), 2 (both) and 3 (Second only).
                    var newItem = new TreeStructureItem<DifferenceTreeItem<T>>(diffTree, new DifferenceTreeItem<T> { First = null, Second = childItem });
                    destItem.Children.Add(newItem);
                    FillNodesRec(diffTree, newItem, childItem, true);
                }
                else
                    foreach (var destMember in destMembers)
                    {
                        // Exactly one match: pair it, then merge the two subtrees one level down.
                        destMember.Value.Second = childItem;
                        MergeRec(diffTree, destMember, childItem, keySelector);
                    }

            }
        }

    }

    /// <summary>
    /// Pairs a node from the first tree with one from the second. A null side means there is no
    /// counterpart in that tree.
    /// </summary>
    public class DifferenceTreeItem<T>
    {
        public TreeStructureItem<T> First { get; set; }
        public TreeStructureItem<T> Second { get; set; }
    }

    public class DifferenceTree<T> : TreeStructure<DifferenceTreeItem<T>> { }
}
