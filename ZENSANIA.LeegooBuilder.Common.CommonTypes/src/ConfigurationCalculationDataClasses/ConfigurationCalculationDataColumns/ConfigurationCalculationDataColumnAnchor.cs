using System.Runtime.Serialization;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataTypes;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns;

/// <summary>
/// Represents an Anchor column within the calculation data table
/// </summary>
[DataContract]
public sealed class ConfigurationCalculationDataColumnAnchor : IgnoreIsHideValueConfigurationCalculationDataColumnBase
{
    /// <summary>
    /// Gets or Sets the name of the Anchor.
    /// </summary>
    [DataMember]
    public string PropertyName { get; set; }

    /// <summary>
    /// Get the field name of the ConfigurationCalculationDataColumnAnchor
    /// </summary>
    public override string FieldName => PropertyName;

    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigurationCalculationDataColumnAnchor"/> class.
    /// </summary>
    public ConfigurationCalculationDataColumnAnchor(string propertyName)
    {
        // Set first, because the hint parameter below reads it.
        PropertyName = propertyName;

        // Uses the same hint term as configuration item property columns, with the anchor name as
        // its parameter.
        ReferenceHintTermId = "CalculationDataColumnConfigurationItemPropertyHintTermId";
        ReferenceHintParameters.Add(PropertyName);

        // Setting DataType also resets the automatic text alignment, here to right-aligned, unless
        // the alignment was set by hand.
        DataType = ConfigurationCalculationDataType.UnKnown;
        ConfigurationCalculationDataColumnType = ConfigurationCalculationDataColumnType.Anchor;
    }
}
