/*
 * Adds no members and only forwards to the base constructor. The icon and system code columns
 * derive from it.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns
{
    [DataContract]
    public class IgnoreIsHideValueConfigurationCalculationDataColumnBase : ConfigurationCalculationDataColumnBase
    {
        public IgnoreIsHideValueConfigurationCalculationDataColumnBase()
            : base()
        {
        }
    }
}
