using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    /// <summary>
    /// One row of a CalculationGridDataSource: the configuration tree item and whether the view hides it.
    /// </summary>
    public class CalculationGridRow
    {
        public TreeStructureItem<ConfigurationItem> ConfigurationTreeItem { get; set; }

        public bool IsHidden { get; set; }
    }
}
