/*
 * Defines a fixed, read-only calculation data column for the edit state indication, whose field
 * name is the constant "EditStateIndication".
 */
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataTypes;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns
{
    [DataContract]
    public sealed class ConfigurationCalculationDataColumnEditStateIndication : ConfigurationCalculationDataColumnBase
    {
        public string PropertyName => "EditStateIndication";

        /// <summary>
        /// The getter returns PropertyName, so the field name always reads "EditStateIndication".
        /// </summary>
        public override string FieldName => PropertyName;

        public ConfigurationCalculationDataColumnEditStateIndication()
            : base()
        {
            // This reuses the configuration item property hint term and appends the property name
            // as a hint parameter.
            ReferenceHintTermId = "CalculationDataColumnConfigurationItemPropertyHintTermId";
            ReferenceHintParameters.Add(PropertyName);
            // DataType stays UnKnown (0), and the column type marks this as the
            // EditStateIndication kind.
            DataType = ConfigurationCalculationDataType.UnKnown;
            IsReadOnly = true;
            ConfigurationCalculationDataColumnType = ConfigurationCalculationDataColumnType.EditStateIndication;
        }
    }
}
