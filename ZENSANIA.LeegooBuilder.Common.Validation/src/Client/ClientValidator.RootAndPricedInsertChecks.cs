/*
 * Guard checks for inserting or replacing items in a proposal's configuration tree: each returns
 * true when the operation may go ahead, and false with a message key in errorMessage when it must
 * be refused. Each check has one overload for a single tree item and one for a list of elements.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using System.Collections.Generic;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Common.Validation.Client
{
    public partial class ClientValidator : IClientValidator
    {
        private bool IsDuplicatingRoot(Proposal proposal, TreeStructureItem<ConfigurationItem> itemToBeInserted, out string errorMessage)
        {
            // If the inserted item and the root both lack an id, both sides are null and compare
            // equal, so the insert is refused.
            var idOfItemToBeInserted = itemToBeInserted?.Value?.InternalElementID;
            // The root configuration item is the first child of RootTreeItem, not RootTreeItem
            // itself.
            var rootItemElementId = proposal?.Configuration?.Root?.RootTreeItem?.Children?.FirstOrDefault()?.Value?.InternalElementID;

            if (idOfItemToBeInserted == rootItemElementId)
            {
                errorMessage = "NotAllowedToDuplicateRootConfigurationItem";
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }
        private bool IsDuplicatingRoot(Proposal proposal, List<Element> elementsToBeInserted, out string errorMessage)
        {

            var rootItemElementId = proposal?.Configuration?.Root?.RootTreeItem?.Children?.FirstOrDefault()?.Value?.InternalElementID;

            // A proposal without a root id skips the check and is accepted. When a root id exists,
            // the list must not be null.
            if (rootItemElementId != null && elementsToBeInserted!.Any(item => item.InternalElementID == rootItemElementId))
            {
                errorMessage = "NotAllowedToDuplicateRootConfigurationItem";
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        private bool IsReplacingRootComponent(TreeStructureItem<ConfigurationItem> referenceConfigurationItem, out string errorMessage)
        {
            // A reference item whose parent is the root is the root configuration item itself, so
            // replacing it is refused.
            if (referenceConfigurationItem?.Parent != null && referenceConfigurationItem.Parent.IsRoot )
            {
                errorMessage = "NotAllowedToReplaceRootConfigurationItem";
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        private bool CheckIfThisWillEndInPricedUnderPricedConfigurationItem(TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeInserted, out string errorMessage)
        {
            if (referenceConfigurationItem != null)
            {
                // Looks at the reference item's own priced children, for example one priced child
                // plus a priced new item gives a refusal. Null children are passed over.
                if (referenceConfigurationItem.Value?.Children?.ToList()?.Any(item => item?.IsPriced == true) == true)
                {
                    if (itemToBeInserted?.Value?.IsPriced == true)
                    {
                        errorMessage = "NotAllowedToReplaceItemDueToAvoidPricedItemsUnderPricedItem";
                        return false;
                    }
                }
            }

            errorMessage = string.Empty;
            return true;
        }

        private bool CheckIfThisWillEndInPricedUnderPricedConfigurationItem(TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<Element> elementsToBeInserted, out string errorMessage)
        {
            if (referenceConfigurationItem?.Value?.Children != null)
            {
                if (referenceConfigurationItem.Value?.Children?.ToList()?.Any(item => item.IsPriced) == true)
                {
                    // A null list has nothing priced, so it falls through to acceptance.
                    if(elementsToBeInserted != null)
                    {
                        if (elementsToBeInserted.Any(item => item.IsPriced))
                        {
                            errorMessage = "NotAllowedToReplaceItemDueToAvoidPricedItemsUnderPricedItem";
                            return false;
                        }
                    }
                }
            }

            errorMessage = string.Empty;
            return true;
        }
    }
}
