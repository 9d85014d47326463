using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataTypes;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns
{
    /// <summary>
    /// Represents a calculation data column for a vkfield
    /// </summary>
    [DataContract]
    public sealed class ConfigurationCalculationDataColumnVkField : ConfigurationCalculationDataColumnBase
    {
        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="ConfigurationCalculationDataColumnVkField" /> class.
        /// </summary>
        public ConfigurationCalculationDataColumnVkField()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="ConfigurationCalculationDataColumnVkField" /> class.
        /// </summary>
        /// <param name="fieldName">Attribute name</param>
        public ConfigurationCalculationDataColumnVkField(string fieldName)
            : base()
        {
            // Read-only numeric column; the given name is used as field and hint parameter.
            FieldName = fieldName;
            ReferenceHintTermId = "CalculationDataColumnVkFieldHintTermId";
            ReferenceHintParameters.Add(fieldName);
            // Values are treated as double, unlike the untyped regular field column.
            DataType = ConfigurationCalculationDataType.Double;
            IsReadOnly = true;
        }
    }
}
