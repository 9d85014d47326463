/*
 * Holds the tree node of the configuration item to delete; the summary shows Description and
 * Position of the node's Value, so a non-null node needs a non-null Value.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class DeleteConfigurationItemArgs
{

    public override string ToString()
    {
        var str = ConfigurationItem == null ? "n/a" : $"{ConfigurationItem.Value.Description} [{ConfigurationItem.Value.Position}]";
        return $"ConfigurationItem = {str}";
    }

    public TreeStructureItem<ConfigurationItem> ConfigurationItem { get; set; }
}
