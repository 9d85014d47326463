/*
 * Like ConfigurationItemBooleanProperty, it only forwards the property name and sets no DataType
 * of its own.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns
{
    [DataContract]
    public class ConfigurationItemDoubleProperty : ConfigurationCalculationDataColumnConfigurationItemProperty
    {
        public ConfigurationItemDoubleProperty(string propertyName)
            : base(propertyName)
        {
        }
    }
}
