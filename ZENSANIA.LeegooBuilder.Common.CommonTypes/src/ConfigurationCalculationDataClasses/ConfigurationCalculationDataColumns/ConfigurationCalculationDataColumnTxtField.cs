/*
 * Defines a read-only text column for a named text field. The parameterless constructor leaves
 * field name, hint, data type and read-only flag as the base sets them. Neither constructor sets
 * the column type.
 */
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataTypes;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns
{
    [DataContract]
    public sealed class ConfigurationCalculationDataColumnTxtField : ConfigurationCalculationDataColumnBase
    {

        public ConfigurationCalculationDataColumnTxtField()
              : base()
        {
        }

        public ConfigurationCalculationDataColumnTxtField(string fieldName)
            : base()
        {
            FieldName = fieldName;
            ReferenceHintTermId = "CalculationDataColumnTxtFieldHintTermId";
            ReferenceHintParameters.Add(fieldName);
            DataType = ConfigurationCalculationDataType.Text;
            IsReadOnly = true;
        }
    }
}
