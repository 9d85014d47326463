/*
 * Named list of calculation data columns that adds nothing to List<T>.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns;

public class ConfigurationCalculationDataColumns : List<ConfigurationCalculationDataColumnBase>
{
}
