/*
 * Lists the kinds of calculation data column. Values are implicit from 0, so inserting a member
 * renumbers every member after it.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns
{
    public enum ConfigurationCalculationDataColumnType
    {
        Undefined,
        AOSelect,
        GroupCharacteristic,
        ConstructionType,
        SysCodes,
        Icon,
        Anchor,
        LongText,
        Origin,
        EditStateIndication,
        ConfigurationItemPropertyRanges,
        ComboBox
    }
}
