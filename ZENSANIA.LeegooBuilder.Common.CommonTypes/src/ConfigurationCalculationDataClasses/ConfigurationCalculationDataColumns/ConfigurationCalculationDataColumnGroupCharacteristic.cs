/*
 * Defines a boolean calculation data column for one group characteristic of a configuration item,
 * chosen by index. The constructor derives every name from that index. For index 3, FieldName and
 * the private PropertyName become "GroupCharacteristics(3)", and FullyQualifiedFieldName becomes
 * "ConfigurationItem.GroupCharacteristics(3)".
 */
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataTypes;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns
{
    [DataContract]
    public sealed class ConfigurationCalculationDataColumnGroupCharacteristic : ConfigurationCalculationDataColumnBase
    {
        private string PropertyName { get; set; }

        public int Index { get; private set; }

        public ConfigurationCalculationDataColumnGroupCharacteristic(int index)
            : base()
        {
            Index = index;
            FieldName = $"GroupCharacteristics({index})";
            // PropertyName copies FieldName, so it must be assigned after FieldName. The hint
            // parameter added next is that same text.
            PropertyName = FieldName;
            FullyQualifiedFieldName = $"ConfigurationItem.GroupCharacteristics({index})";
            ReferenceHintTermId = "CalculationDataColumnConfigurationItemPropertyHintTermId";
            ReferenceHintParameters.Add(PropertyName);
            DataType = ConfigurationCalculationDataType.Boolean;
            // The column type is GroupCharacteristic whatever the index, so the Index property is
            // what tells two such columns apart.
            ConfigurationCalculationDataColumnType = ConfigurationCalculationDataColumnType.GroupCharacteristic;
        }
    }
}
