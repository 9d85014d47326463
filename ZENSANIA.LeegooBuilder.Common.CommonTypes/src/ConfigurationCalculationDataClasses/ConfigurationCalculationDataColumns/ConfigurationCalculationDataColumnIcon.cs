/*
 * Defines a read-only icon column bound to the configuration item property "IconIndex". It is
 * pinned with ColumnFixation.LeftTight at a width of 20. FieldName and UniqueFieldName both return
 * PropertyName, so setting PropertyName changes both at once.
 */
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataTypes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns
{
    [DataContract]
    public sealed class ConfigurationCalculationDataColumnIcon : IgnoreIsHideValueConfigurationCalculationDataColumnBase
    {
        [DataMember]
        public string PropertyName { get; set; }

        public override string FieldName => PropertyName;

        public override string UniqueFieldName => PropertyName;

        public ConfigurationCalculationDataColumnIcon() : base()
        {
            PropertyName = "IconIndex";
            ReferenceHintTermId = "CalculationDataColumnConfigurationItemPropertyHintTermId";
            ReferenceHintParameters.Add(PropertyName);
            DataType = ConfigurationCalculationDataType.UnKnown;
            ConfigurationCalculationDataColumnType = ConfigurationCalculationDataColumnType.Icon;
            FixedStyle = ColumnFixation.LeftTight;
            Width = 20d;
            IsReadOnly = true;
            HeaderText = "\u00A0";  // NEVER REMOVE THIS EMPTY SPACE
        }
    }
}
