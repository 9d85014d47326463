/*
 * Adds nothing to its base: the constructor only forwards the property name, so DataType is
 * whatever the base assigns.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns
{
    [DataContract]
    public class ConfigurationItemBooleanProperty : ConfigurationCalculationDataColumnConfigurationItemProperty
    {
        public ConfigurationItemBooleanProperty(string propertyName)
            : base(propertyName)
        {
        }
    }
}
