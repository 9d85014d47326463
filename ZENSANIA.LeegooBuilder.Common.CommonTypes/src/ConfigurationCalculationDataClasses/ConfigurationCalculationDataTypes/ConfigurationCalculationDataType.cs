/*
 * Lists calculation data value types. The last four members are aliases, for example Float equals
 * Double (1) and Undefined equals UnKnown (0).
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataTypes
{
    public enum ConfigurationCalculationDataType
    {
        UnKnown = 0,
        Double,
        Integer,
        String,
        Text,
        Boolean,
        DateTime,
        Date,
        StammComponentIdText,
        Undefined = UnKnown,
        Float = Double,
        Bool = Boolean,
        Datetime = DateTime,
    }
}
