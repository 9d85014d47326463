using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations.BusinessLayerHelper
{
    /// <summary>
    /// Root of a configuration tree in which an item is replaced; collects the sub-components of the replaced item.
    /// </summary>
    public class ReplaceConfigurationItem : TreeStructureRoot<ConfigurationItem>
    {
        public ReplaceConfigurationItem(TreeStructureItem<ConfigurationItem> rootTreeItem)
            : base(rootTreeItem)
        {
        }

        public List<ConfigurationItemRelation> ReferenceToSubComponents { get; } = new List<ConfigurationItemRelation>();
    }
}
