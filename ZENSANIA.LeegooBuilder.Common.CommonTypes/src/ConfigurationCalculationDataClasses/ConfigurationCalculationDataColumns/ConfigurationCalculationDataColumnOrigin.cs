/*
 * Defines a read-only text column for the configuration item's origin, with the fixed field name
 * "Origin". It calls the parameterless configuration item property constructor, then sets its own
 * hint term, data type, read-only flag and column type.
 */
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataTypes;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns
{
    [DataContract]
    public sealed class ConfigurationCalculationDataColumnOrigin : ConfigurationCalculationDataColumnConfigurationItemProperty
    {
        public string PropertyName => "Origin";

        public override string FieldName => PropertyName;

        public ConfigurationCalculationDataColumnOrigin()
            : base()
        {
            ReferenceHintTermId = "CalculationDataColumnConfigurationItemPropertyHintTermId";
            ReferenceHintParameters.Add(PropertyName);
            DataType = ConfigurationCalculationDataType.Text;
            IsReadOnly = true;
            ConfigurationCalculationDataColumnType = ConfigurationCalculationDataColumnType.Origin;
        }
    }
}
