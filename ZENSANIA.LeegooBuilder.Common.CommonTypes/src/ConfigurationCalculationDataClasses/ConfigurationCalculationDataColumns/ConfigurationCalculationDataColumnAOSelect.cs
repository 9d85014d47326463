using System.Runtime.Serialization;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataTypes;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns;

/// <summary>
/// Represents a AOSelect column within the calculation data table
/// </summary>
[DataContract]
public sealed class ConfigurationCalculationDataColumnAOSelect : ConfigurationCalculationDataColumnBase
{
    /// <summary>
    /// Gets the name of the AOSelect property.
    /// </summary>
    public string PropertyName => "Aoselect";

    /// <summary>
    /// Get the field name of the ConfigurationCalculationDataColumnAOSelect
    /// </summary>
    public override string FieldName => PropertyName;

    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigurationCalculationDataColumnAOSelect"/> class.
    /// </summary>
    public ConfigurationCalculationDataColumnAOSelect()
    {
        // Uses the item property hint term, with the fixed property name "Aoselect" as its
        // parameter.
        ReferenceHintTermId = "CalculationDataColumnConfigurationItemPropertyHintTermId";
        ReferenceHintParameters.Add(PropertyName);

        // The DataType setter also sets the default right alignment, unless the alignment was set
        // by hand.
        DataType = ConfigurationCalculationDataType.UnKnown;
        ConfigurationCalculationDataColumnType = ConfigurationCalculationDataColumnType.AOSelect;
    }
}
