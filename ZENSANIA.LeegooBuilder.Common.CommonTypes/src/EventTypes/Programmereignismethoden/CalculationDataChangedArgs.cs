using System;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

/// <summary>
/// Passed to scripts when a calculation data value changes. It does not derive from
/// CustomScriptArgs, so it has no proposal context.
/// </summary>
public class CalculationDataChangedArgs
{
    /// <summary>
    /// The previous value is passed as previsousValue and stored in PreviousValue.
    /// </summary>
    public CalculationDataChangedArgs(ConfigurationCalculationDataColumnBase configurationCalculationDataColumn, TreeStructureItem<ConfigurationItem> configurationTreeItem,
                                      object inputValue, object previsousValue, object settedValue,
                                      ConfigurationCalculationDataColumnView calculationDataColumnView)
        : base()
    {
        ConfigurationCalculationDataColumn = configurationCalculationDataColumn;
        ConfigurationTreeItem = configurationTreeItem;
        InputValue = inputValue;
        PreviousValue = previsousValue;
        // SettedValue starts as the value that was set; a script may replace it so a different
        // value is written back.
        SettedValue = settedValue;
        CalculationDataColumnView = calculationDataColumnView;
    }

    /// <summary>
    /// The configurationCalculationDataColumn.
    /// </summary>
    public ConfigurationCalculationDataColumnBase ConfigurationCalculationDataColumn { get; set; }
    /// <summary>
    /// The configurationTreeItem.
    /// </summary>
    public TreeStructureItem<ConfigurationItem> ConfigurationTreeItem { get; set; }
    /// <summary>
    /// The input value where the operation performs its calculation.
    /// </summary>
    public object InputValue { get; set; }
    /// <summary>
    /// Das Wert welches durch den berechnungsvorgang in den Kalkulationsdatensatz geordnet wurde.
    /// </summary>
    public object PreviousValue { get; set; }
    /// <summary>
    /// The value changed by the script and to be set back in the CalculationData.  
    /// </summary>
    public object SettedValue { get; set; }
    /// <summary>
    /// Calculation data view for the property (when calc data will called via an attribute).
    /// </summary>
    public ConfigurationCalculationDataColumnView CalculationDataColumnView { get; set; }
}

/// <summary>
/// Returned by the script after a calculation data change.
/// </summary>
public class CalculationDataChangedReturnArgs
{
    public CalculationDataChangedReturnArgs()
    {
        // A null SettedValue is the default set here, so a script that leaves it unchanged returns
        // null.
        SettedValue = null;
    }

    public Object SettedValue { get; set; }
    public ConditionalCalculationDataChanges ConditionalChanges { get; set; }
}
