/*
 * Callback type that receives a component id, a calculation data column and a value.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    public delegate void ValueHasChanged(
        Guid componentId,
        ConfigurationCalculationDataColumnBase column,
        object value);
}
