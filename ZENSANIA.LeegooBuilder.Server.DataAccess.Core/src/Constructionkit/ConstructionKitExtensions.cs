using System.Collections.Generic;
using System.Linq;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit
{
    /// <summary>
    /// Extension rules for kit tree entries with Must, Option or Alternative status. Each takes a
    /// tree item whose Value is the kit entry and reads or changes only its siblings, its own Value
    /// and entries found from the root.
    /// </summary>
    [IsScriptRelevant]
    public static class ConstructionKitExtensions
    {
        /// <summary>
        /// Check if the current entry can change the status. (Section 2.8.2.2.2 of the flow chart)
        /// </summary>
        /// <param name="item">current tree item</param>
        /// <param name="newStatusValue">new status value.</param>
        public static bool CanStatusChange(this TreeStructureItem<ConstructionKitItem> item, ConstructionKitStatusType newStatusValue)
        {
            // Uses the entry's current status as the old value, so a change to the status it
            // already has is refused.
            return item.CanStatusChange(item.Value.StatusType, newStatusValue);
        }

        /// <summary>
        /// Check if the current entry can change the status. (Section 2.8.2.2.2 of the flow chart)
        /// </summary>
        /// <param name="item">current tree item</param>
        /// <param name="oldStatusValue">the old value.</param>
        /// <param name="newStatusValue">new status value.</param>
        public static bool CanStatusChange(this TreeStructureItem<ConstructionKitItem> item, ConstructionKitStatusType? oldStatusValue, ConstructionKitStatusType newStatusValue)
        {
            bool ret = false;

            // The root entry never changes status, whatever the old and new values are.
            if (item.Value.IsRoot)
            {
                return false;
            }

            if (oldStatusValue == ConstructionKitStatusType.Option
             || oldStatusValue == ConstructionKitStatusType.Must)
            {
                if (newStatusValue == ConstructionKitStatusType.Option
                 || newStatusValue == ConstructionKitStatusType.Must)
                {
                    // Must to Option and Option to Must are allowed. The same status again falls
                    // through and ends up false.
                    if (oldStatusValue != newStatusValue)
                    {
                        return true;
                    }
                }

                if (newStatusValue == ConstructionKitStatusType.Alternative)
                {
                    // An entry can only become an alternative if an earlier non-title sibling
                    // exists for it to attach to.
                    ret = item.GetAppropriateAlternativeParent() != null;
                    return ret;
                }
            }

            if (oldStatusValue == ConstructionKitStatusType.Alternative)
            {
                if (newStatusValue == ConstructionKitStatusType.Must
                 || newStatusValue == ConstructionKitStatusType.Option)
                {
                    // Takes the sibling directly after this one. An alternative may leave its
                    // group only if it is the last one, so that no later alternative is cut off
                    // from its group.
                    var lastAlternativeItem = item.Siblings.SkipWhile(x => x != item).Skip(1).FirstOrDefault();
                    ret = lastAlternativeItem == null || !lastAlternativeItem.Value.IsAlternative;
                    return ret;
                }
            }

            // Any other pair of values is refused, including a null old status and a change from
            // Alternative to Alternative.
            return ret;
        }

        /// <summary>
        /// Get all entries with the current one is an alternative part (Section 2.8.2.2.3 of the flow chart)
        /// </summary>
        /// <param name="item">current tree item.</param>
        public static IList<TreeStructureItem<ConstructionKitItem>> GetAlternativeItems(this TreeStructureItem<ConstructionKitItem> item)
        {
            // Only Must and Option entries can own alternatives. Alternatives point to their owner
            // by its MasterStructureItemID.
            if (item.Value.IsMust || item.Value.IsOption)
            {
                return item.Siblings.Where(x => x.Value.AlternativeItemID == item.Value.MasterStructureItemID).ToList();
            }

            // Gives an empty list, never null, so callers can count it without a check.
            return new List<TreeStructureItem<ConstructionKitItem>>();
        }

        /// <summary>
        /// Can the title flag of the current entry change. (Section 2.8.2.2.5 of the flow chart)
        /// </summary>
        /// <param name="item">Current entry.</param>
        public static bool CanIsTitleItemChange(this TreeStructureItem<ConstructionKitItem> item)
        {
            // The title flag stays fixed for an entry with children, for an alternative, for an
            // entry that owns alternatives and for a priced entry. It can only change on a plain
            // leaf entry.
            if (item.HasChildren)
            {
                return false;
            }

            if (item.Value.IsAlternative)
            {
                return false;
            }

            if (item.HasAlternativeItems())
            {
                return false;
            }

            if (item.Value.IsPriced)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Check if the current entry have known alternative entries (Section 2.8.2.2.3 of the flow chart)
        /// </summary>
        /// <param name="item">current entry.</param>
        public static bool HasAlternativeItems(this TreeStructureItem<ConstructionKitItem> item)
        {
            // A null item counts as having no alternatives.
            if (item == null)
            {
                return false;
            }

            return item.GetAlternativeItems().Count() > 0;
        }

        /// <summary>
        /// Check if the current entry match a possible AlternativeParent (Section 2.8.2.2.4 of the flow chart)
        /// </summary>
        /// <param name="item">current item.</param>
        public static TreeStructureItem<ConstructionKitItem> GetAppropriateAlternativeParent(this TreeStructureItem<ConstructionKitItem> item)
        {
            // Walks the siblings backwards from the entry before this one and skips any
            // alternatives. Example: in the sibling order A, B(alt), C, it returns A for C. If
            // this item is not among its siblings, the result is null.
            var alternativeParent = item.Siblings.AsEnumerable().Reverse().SkipWhile(x => x != item).Skip(1).SkipWhile(x => x.Value.IsAlternative).FirstOrDefault();

            // A title entry cannot own alternatives, so no parent is given.
            if (alternativeParent != null && alternativeParent.Value.IsTitle)
            {
                return null;
            }

            return alternativeParent;
        }

        /// <summary>
        /// Find the parent alternative entry.
        /// </summary>
        /// <param name="item">current tree item.</param>
        public static TreeStructureItem<ConstructionKitItem> GetAlternativeParent(this TreeStructureItem<ConstructionKitItem> item)
        {
            if (!item.Value.IsAlternative)
            {
                return null;
            }

            // Searches the whole tree from the root, not only the siblings, for the entry whose ID
            // matches AlternativeItemID.
            return item.Root.RootTreeItem.FindInDepth(x => x.Value.MasterStructureItemID == item.Value.AlternativeItemID);
        }

        /// <summary>
        /// Change the status type of the current entry.
        /// </summary>
        /// <param name="item">current tree item.</param>
        /// <param name="status">the new status.</param>
        public static void SetStatusType(this TreeStructureItem<ConstructionKitItem> item, ConstructionKitStatusType status)
        {
            // The old alternative parent is captured before the status changes, so that its data
            // can still be refreshed once this entry is no longer linked to it.
            var parent = item.GetAlternativeParent();

            switch (status)
            {
                case ConstructionKitStatusType.Must:
                case ConstructionKitStatusType.Option:
                    item.Value.StatusType = status;
                    // Clearing the link makes this entry independent of its former alternative
                    // group.
                    item.Value.AlternativeItemID = null;
                    item.GetAppropriateAlternativeParent()?.Value.RefreshData(false);
                    break;
                case ConstructionKitStatusType.Alternative:
                    var prevAlternative = item.GetAppropriateAlternativeParent();
                    if (prevAlternative != null)
                    {
                        item.Value.AlternativeItemID = prevAlternative.Value.MasterStructureItemID;
                        item.Value.StatusType = status;
                        prevAlternative.Value.RefreshData(false);
                    }
                    else
                    {
                        item.Value.AlternativeItemID = null;
                        // With no entry to attach to, the request falls back: a title entry gets
                        // no status and any other entry becomes Must.
                        item.Value.StatusType = item.Value.IsTitle ? (ConstructionKitStatusType?)null : ConstructionKitStatusType.Must;
                    }

                    // Alternatives that pointed to this entry are re-attached with the same rule.
                    // This keeps them valid now that their owner has itself become an alternative
                    // or a Must.
                    foreach (var x in item.Siblings.Where(x => x.IsAlternative() && x.Value.AlternativeItemID == item.Value.MasterStructureItemID))
                    {
                        x.SetStatusType(ConstructionKitStatusType.Alternative);
                    }
                    break;
            }

            parent?.Value.RefreshData(false);
        }

        /// <summary>
        /// Is an entry is an alternative entry (Section 2.8.2.2.8 of the flow chart)
        /// </summary>
        /// <param name="item">the current item.</param>
        public static bool IsAlternative(this TreeStructureItem<ConstructionKitItem> item)
        {
            if (item == null)
            {
                return false;
            }

            return item.Value.IsAlternative;
        }

        /// <summary>
        /// can insert an entry on a specific location.
        /// </summary>
        /// <param name="targetItem">target position</param>
        /// <param name="insertMode">which kind of insert mode.</param>
        public static bool CanInsert(this TreeStructureItem<ConstructionKitItem> targetItem, TreeStructureItemInsertMode? insertMode)
        {
            // A null insert mode is refused. Every other mode is allowed except adding a child
            // under a priced or title entry.
            if (!insertMode.HasValue)
            {
                return false;
            }

            bool ret = true;

            if (insertMode.HasValue)
            {
                switch (insertMode.Value)
                {
                    case TreeStructureItemInsertMode.AddChild:
                    case TreeStructureItemInsertMode.AddFirstChild:
                        ret = !targetItem.Value.IsPriced;
                        ret &= !targetItem.Value.IsTitle;
                        break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Defines the current entry can be moved. (Section 2.8.2.2.7 of the flow chart)
        /// </summary>
        /// <param name="sourceItem">source item.</param>
        public static bool CanMove(this TreeStructureItem<ConstructionKitItem> sourceItem)
        {
            // An entry that owns alternatives cannot be moved. Moving it would break the links its
            // alternatives hold to it.
            return !sourceItem.Value.HasAlternativeItems;
        }
    }
}
