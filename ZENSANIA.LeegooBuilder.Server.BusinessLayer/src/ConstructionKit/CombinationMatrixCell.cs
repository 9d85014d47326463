/*
 * Pairs a construction-kit tree item with a dependent tree item as one cell, and renders both
 * paths side by side as text.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConstructionKit
{
    public class CombinationMatrixCell
    {
        public TreeStructureItem<ConstructionKitItem> DependentItem { get; set; }

        public TreeStructureItem<ConstructionKitItem> Item { get; set; }

        public CombinationMatrixCell(TreeStructureItem<ConstructionKitItem> item, TreeStructureItem<ConstructionKitItem> dependentItem)
        {
            Item = item;
            DependentItem = dependentItem;
        }

        public override string ToString()
        {
            // A null side prints "n/a", so a cell with no dependent item shows "path | n/a".
            return $"{Item?.PathAsString ?? "n/a"} | {DependentItem?.PathAsString ?? "n/a"}";
        }
    }
}
