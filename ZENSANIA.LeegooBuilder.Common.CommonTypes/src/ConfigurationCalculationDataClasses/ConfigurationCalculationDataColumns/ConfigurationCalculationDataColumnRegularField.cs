using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataTypes;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns
{
    /// <summary>
    /// Represents a calculation data column for a regular field 
    /// </summary>
    [DataContract]
    public sealed class ConfigurationCalculationDataColumnRegularField : ConfigurationCalculationDataColumnBase
    {
        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="ConfigurationCalculationDataColumnRegularField" /> class.
        /// </summary>
        public ConfigurationCalculationDataColumnRegularField()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="ConfigurationCalculationDataColumnRegularField" /> class.
        /// </summary>
        /// <param name="fieldName">Attribute name</param>
        public ConfigurationCalculationDataColumnRegularField(string fieldName)
            : base()
        {
            // The caller's field name is used unchanged as the grid field and as the hint
            // parameter.
            FieldName = fieldName;
            ReferenceHintTermId = "CalculationDataColumnRegularFieldHintTermId";
            ReferenceHintParameters.Add(fieldName);
            // Type stays UnKnown, so no typed conversion is applied to values of this column.
            DataType = ConfigurationCalculationDataType.UnKnown;
        }
    }
}
