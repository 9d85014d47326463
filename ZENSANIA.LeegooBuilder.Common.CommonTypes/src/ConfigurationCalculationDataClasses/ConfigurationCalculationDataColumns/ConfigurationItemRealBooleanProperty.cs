/*
 * Unlike ConfigurationItemBooleanProperty, it sets DataType to Boolean after the base constructor
 * has run. That overrides whatever type the base assigned for the property name.
 */
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataTypes;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns
{
    [DataContract]
    public class ConfigurationItemRealBooleanProperty : ConfigurationCalculationDataColumnConfigurationItemProperty
    {
        public ConfigurationItemRealBooleanProperty(string propertyName)
            : base(propertyName)
        {
            this.DataType = ConfigurationCalculationDataType.Boolean;
        }
    }
}
