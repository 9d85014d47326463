using System.Runtime.Serialization;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataTypes;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns;

/// <summary>
/// Represents a ConstructionType column within the calculation data table
/// </summary>
[DataContract]
public sealed class ConfigurationCalculationDataColumnConstructionType : IgnoreIsHideValueConfigurationCalculationDataColumnBase
{
    /// <summary>
    /// Gets the name of the construction type property.
    /// </summary>
    public string PropertyName => "ConstructionType";

    /// <summary>
    /// Get the field name of the ConfigurationCalculationDataColumnConstructionType
    /// </summary>
    public override string FieldName => PropertyName;

    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigurationCalculationDataColumnConstructionType"/> class.
    /// </summary>
    public ConfigurationCalculationDataColumnConstructionType()
    {
        // Uses the item property hint term, with "ConstructionType" as its parameter.
        ReferenceHintTermId = "CalculationDataColumnConfigurationItemPropertyHintTermId";
        ReferenceHintParameters.Add(PropertyName);

        // The DataType setter also sets the default right alignment, unless the alignment was set
        // by hand.
        DataType = ConfigurationCalculationDataType.UnKnown;
        ConfigurationCalculationDataColumnType = ConfigurationCalculationDataColumnType.ConstructionType;
    }
}
