using System.Collections.ObjectModel;
using System.Runtime.Serialization;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses;

[DataContract]
public class ConfigurationCalculationDataColumnView
{
    /// <summary>
    /// Both collections start empty so that binding and header lookups find no null.
    /// </summary>
    public ConfigurationCalculationDataColumnView()
    {
        Columns = [];
        OriginalHeaderTexts = [];
    }

    /// <summary>
    /// Get or set the columns represented in the view
    /// </summary>
    [DataMember]
    public ObservableCollection<ConfigurationCalculationDataColumnBase> Columns { get; set; }

    /// <summary>
    /// Get or Sets the id of the configuration calculation data column view
    /// </summary>
    [DataMember]
    public Guid Id { get; set; }

    /// <summary>
    /// Gets or Sets the string representation of <see cref="Id"/>.
    /// </summary>
    /// <remarks>This property is used for XAML binding, especially in transitions from height-limited sources (e. g. a column's list box) to lesser restricted sources (e.g. view tabs)</remarks>
    public string IdAsString
    {
        // The value is always in the default hyphenated Guid format.
        get => Id.ToString();
        set
        {
            // Text that does not parse is ignored, and Id keeps its previous value.
            if (Guid.TryParse(value, out var result))
            {
                Id = result;
            }
        }
    }

    /// <summary>
    /// Gets or Sets the name (the label displayed in the tab) of the view
    /// </summary>
    [DataMember]
    public string Name { get; set; }

    /// <summary>
    /// Has no DataMember, so it is not serialized and is empty after deserialization.
    /// </summary>
    public Dictionary<Guid, string> OriginalHeaderTexts { get; set; }
}

/// <summary>
/// Pairs a display name with a row type.
/// </summary>
public class ConfigurationCalculationDataRowView
{
    /// <summary>
    /// Get or set the name of the ConfigurationCalculationDataRowView
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Get or set the <see cref="RowType"/> of the ConfigurationCalculationDataRowView
    /// </summary>
    public ConfigurationCalculationDataRowType RowType { get; set; }
}
