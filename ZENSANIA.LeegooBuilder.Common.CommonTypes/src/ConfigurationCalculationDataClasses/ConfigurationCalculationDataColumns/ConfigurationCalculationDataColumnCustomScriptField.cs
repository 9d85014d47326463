using System.Runtime.Serialization;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataTypes;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns;

/// <summary>
/// Represents a custom field column within the calculation data table
/// </summary>
[DataContract]
public sealed class ConfigurationCalculationDataColumnCustomScriptField : ConfigurationCalculationDataColumnBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigurationCalculationDataColumnCustomScriptField"/> class.
    /// </summary>
    public ConfigurationCalculationDataColumnCustomScriptField()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigurationCalculationDataColumnCustomScriptField"/> class.
    /// </summary>
    /// <param name="fieldName">Name of the custom script field.</param>
    public ConfigurationCalculationDataColumnCustomScriptField(string fieldName)
    {
        // Set before the hint parameter is added, because that step reads FieldName.
        FieldName = fieldName;

        ReferenceHintTermId = "CalculationDataColumnCustomScriptFieldHintTermId";
        ReferenceHintParameters.Add(FieldName);

        DataType = ConfigurationCalculationDataType.UnKnown;

        // Custom script field columns are created read-only. The parameterless constructor leaves
        // IsReadOnly false.
        IsReadOnly = true;
    }
}
