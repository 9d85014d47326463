/*
 * Builds two lookups over a proposal's configuration tree in one depth-first pass: component ID to
 * absolute position, and position back to the tree item.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
    internal class DocumentStammDictionaryList
    {
        // Wird um das Navigieren zu beschleunigen.
        public SortedDictionary<Guid, int> ComponentIDAbsoluteIndexList = new SortedDictionary<Guid, int>();
        public Dictionary<int, TreeStructureItem<ConfigurationItem>> AbsoluteIndexTreeStructureItemList = new Dictionary<int, TreeStructureItem<ConfigurationItem>>();
        public void CreateDictionaryList(Proposal dokuProposal)
        {
            int absoluteIndex = 0;
            foreach (var item in dokuProposal.Configuration.Root.RootTreeItem.DepthFirstTreeItemEnumerator)
            {
                if (item.Value != null)
                {
                    // Add throws if a ComponentID occurs twice, so IDs must be unique within the
                    // tree.
                    this.ComponentIDAbsoluteIndexList.Add(item.Value.ComponentID, absoluteIndex);
                    this.AbsoluteIndexTreeStructureItemList.Add(absoluteIndex, item);
                }

                // Items with a null Value are counted too, so positions follow the traversal order
                // with gaps: A, null, B map to 0 and 2.
                absoluteIndex++;
            }
        }
    }
}
