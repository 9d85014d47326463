using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ConfigurationItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem;
using TreeStructureItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.TreeStructureItem<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem>;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals;

public partial class ProposalService : ServiceBase, IProposalService
{
    /// <summary>
    /// Adds a copy of the configuration item under the parent in the restricted tree, unless an
    /// item with the same component is already there (an ancestor shared by two checked-out
    /// entries). With <paramref name="withChildren"/> the whole subtree of the item is copied too,
    /// so a checked-out entry brings everything below it.
    /// </summary>
    private void CreateAndAddRestrictedConfigurationItem(ConfigurationItem configurationItem, TreeStructureItem parent, bool withChildren)
    {
        TreeStructureItem treeItem = parent.Children.FirstOrDefault(child => child.Value.ComponentID == configurationItem.ComponentID)
                                     ?? parent.Children.Add(configurationItem.Clone());

        if (!withChildren || configurationItem.TreeItem == null)
        {
            return;
        }

        foreach (TreeStructureItem child in configurationItem.TreeItem.Children.ToList())
        {
            CreateAndAddRestrictedConfigurationItem(child.Value, treeItem, true);
        }
    }
}
