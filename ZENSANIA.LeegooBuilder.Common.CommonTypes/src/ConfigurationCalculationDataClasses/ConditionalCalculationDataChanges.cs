/*
 * Defines a list of calculation data updates, each of which ties one column and one node of the
 * configuration tree to a new value. The list adds no members to List<T>.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses;

public class ConditionalCalculationDataChanges : List<CalculationDataUpdate>
{
    public ConditionalCalculationDataChanges()
    {
    }
}

/// <summary>
/// The constructor arguments go straight into settable properties, and nothing here checks them for
/// null.
/// </summary>
public class CalculationDataUpdate(ConfigurationCalculationDataColumnBase configurationCalculationDataColumn, TreeStructureItem<ConfigurationItem> configurationTreeItem, object value)
{
    public ConfigurationCalculationDataColumnBase ConfigurationCalculationDataColumn { get; set; } = configurationCalculationDataColumn;

    public TreeStructureItem<ConfigurationItem> ConfigurationTreeItem { get; set; } = configurationTreeItem;

    /// <summary>
    /// This is typed object and holds any value, because nothing here compares it with the column's
    /// DataType.
    /// </summary>
    public object Value { get; set; } = value;
}
