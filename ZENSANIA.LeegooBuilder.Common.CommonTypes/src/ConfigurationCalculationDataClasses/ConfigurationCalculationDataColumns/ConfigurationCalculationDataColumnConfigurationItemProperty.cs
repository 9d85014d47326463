using System.Reflection;
using System.Runtime.Serialization;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataTypes;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns;

/// <summary>
/// Represents a ConfigurationItem-Property (Type, Name, Description, etc.) column within the calculation data table
/// </summary>
[DataContract]
public class ConfigurationCalculationDataColumnConfigurationItemProperty : ConfigurationCalculationDataColumnBase
{
    /// <summary>
    /// Gets or Sets the property name.
    /// </summary>
    [DataMember]
    public string PropertyName { get; set; }

    /// <summary>
    /// Gets the field name.
    /// </summary>
    public override string FieldName => PropertyName;

    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigurationCalculationDataColumnConfigurationItemProperty"/> class.
    /// </summary>
    public ConfigurationCalculationDataColumnConfigurationItemProperty()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigurationCalculationDataColumnConfigurationItemProperty"/> class.
    /// </summary>
    /// <param name="propertyName">The name of the configuration item-property this calculation data column representates</param>
    public ConfigurationCalculationDataColumnConfigurationItemProperty(string propertyName)
    {
        PropertyName = propertyName;

        // The DataType setter sets right alignment here, unless the alignment was set by hand.
        DataType = ConfigurationCalculationDataType.UnKnown;

        // Names that exist as public properties on ConfigurationItem get the regular hint term.
        // Any other name gets the custom-definition term. The parameter is the property name in
        // both cases.
        if (IsRegularProperty(propertyName))
        {
            ReferenceHintTermId = "CalculationDataColumnConfigurationItemPropertyHintTermId";
            ReferenceHintParameters.Add(propertyName);
        }
        else
        {
            ReferenceHintTermId = "CalculationDataColumnConfigurationCustomDefinitionItemPropertyHintTermId";
            ReferenceHintParameters.Add(propertyName);
        }
    }

    private bool IsRegularProperty(string propertyName)
    {
        // The lookup is case-sensitive and matches public instance or static properties only. A
        // null name makes GetProperty throw.
        return typeof(ConfigurationItem).GetProperty(propertyName) != null;
    }
}
