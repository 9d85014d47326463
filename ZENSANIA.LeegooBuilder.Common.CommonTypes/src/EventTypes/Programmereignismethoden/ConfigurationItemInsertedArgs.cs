/*
 * Holds the tree node of a newly inserted configuration item together with its configuration and
 * proposal; the text summary reads the node's Value, so a non-null node needs a non-null Value.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class ConfigurationItemInsertedArgs
{

    public override string ToString()
    {
        var str = ConfigurationItem == null ? "n/a" : $"{ConfigurationItem.Value.Description} [{ConfigurationItem.Value.Position}]";
        return $"ConfigurationItem = {str}";
    }

    public TreeStructureItem<ConfigurationItem> ConfigurationItem { get; set; }
    public Configuration Configuration { get; set; }
    public Proposal Proposal { get; set; }
}
