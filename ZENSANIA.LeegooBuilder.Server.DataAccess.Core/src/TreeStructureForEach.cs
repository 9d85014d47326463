using global::System;
using global::System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
    /// <summary>
    /// Runs an action on the items of a tree structure.
    /// </summary>
    public static class TreeStructureForEach
    {
        /// <summary>
        /// Runs the action on every tree item in depth-first order; the internal root holding
        /// default(T) is left out, as in InDepth.
        /// </summary>
        public static void ForEach<T>(this TreeStructure<T> treeStructure, Action<TreeStructureItem<T>> action)
        {
            foreach (var item in treeStructure.Root.RootTreeItem.DepthFirstTreeItemEnumerator.Skip(1).ToList())
            {
                action(item);
            }
        }
    }
}
