using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns
{
    /// <summary>
    /// Represents a calculation data column for element boolean properties
    /// </summary>
    [DataContract]
    public class ConfigurationCalculationDataColumnElementBooleanProperty : ConfigurationCalculationDataColumnElementProperty
    {
        /// <summary>
        /// Adds no behaviour of its own; it only gives boolean element properties a distinct column
        /// type.
        /// </summary>
        public ConfigurationCalculationDataColumnElementBooleanProperty(string propertyName)
            : base(propertyName)
        {
        }
    }
}
