/*
 * Lists the three fixed-column styles for calculation data; None is 0 and so the default value.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataTypes
{
    public enum ConfigurationCalculationDataColumnFixedStyle
    {
        None = 0,

        Left = 1,

        Right = 2
    }
}
