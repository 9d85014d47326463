using System.ComponentModel;
using System.Runtime.Serialization;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataTypes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns;

/// <summary>
/// The base class for all CalculationDataColumns
/// </summary>
[DataContract]
[KnownType(typeof(ConfigurationCalculationDataColumnConfigurationItemProperty))]
[KnownType(typeof(ConfigurationItemBooleanProperty))]
[KnownType(typeof(ConfigurationItemRealBooleanProperty))]
[KnownType(typeof(ConfigurationCalculationDataColumnElementProperty))]
[KnownType(typeof(ConfigurationCalculationDataColumnCustomScriptField))]
[KnownType(typeof(ConfigurationCalculationDataColumnLocalAttribute))]
[KnownType(typeof(ConfigurationCalculationDataColumnRegularField))]
[KnownType(typeof(ConfigurationCalculationDataColumnTxtField))]
[KnownType(typeof(ConfigurationCalculationDataColumnVkField))]
[KnownType(typeof(ConfigurationCalculationDataColumnAOSelect))]
[KnownType(typeof(ConfigurationCalculationDataColumnEditStateIndication))]
[KnownType(typeof(ConfigurationCalculationDataColumnGroupCharacteristic))]
[KnownType(typeof(IgnoreIsHideValueConfigurationCalculationDataColumnBase))]
[KnownType(typeof(ConfigurationCalculationDataColumnConstructionType))]
[KnownType(typeof(ConfigurationCalculationDataColumnSysCodes))]
[KnownType(typeof(ConfigurationCalculationDataColumnIcon))]
[KnownType(typeof(ConfigurationCalculationDataColumnAnchor))]
[KnownType(typeof(ConfigurationCalculationDataColumnOrigin))]
[KnownType(typeof(ConfigurationCalculationDataColumnLongtext))]
public class ConfigurationCalculationDataColumnBase : INotifyPropertyChanged
{
    /// <summary>
    /// Not marked as a DataMember itself; it travels through the DataMember property below.
    /// </summary>
    private ConfigurationCalculationDataColumnType _configurationCalculationDataColumnType;
    private string _fullyQualifiedFieldName;
    /// <summary>
    /// The stored header text is serialized. HeaderText falls back to FieldName only when this is
    /// empty.
    /// </summary>
    [DataMember]
    private string _headerText;
    [DataMember]
    private ColumnTextAlignment _textAlignment;
    /// <summary>
    /// Serialized through the field, because the DataType property carries no DataMember.
    /// </summary>
    [DataMember]
    private ConfigurationCalculationDataType dataType;

    /// <summary>
    /// Get or sets the the name of the CellTemplateSelector for the CellEditor
    /// </summary>
    [DataMember]
    public string CellTemplateSelectorName { get; set; }

    [DataMember]
    public IViewColumnDefinition ColumnDefinition { get; set; }

    /// <summary>
    /// Get or set the ColumnId of the ConfigurationCalculationDataColumnBase
    /// </summary>
    [DataMember]
    public Guid ColumnId { get; set; }

    /// <summary>
    /// Gets or sets a tooltip text for the column.
    /// </summary>
    [DataMember]
    public string Comment { get; set; }

    /// <summary>
    /// Gets or Sets a value indicating what kind of CalculationDataColumn this is
    /// </summary>
    [DataMember]
    public ConfigurationCalculationDataColumnType ConfigurationCalculationDataColumnType
    {
        get => _configurationCalculationDataColumnType;

        set
        {
            if (_configurationCalculationDataColumnType == value)
            {
                return;
            }

            _configurationCalculationDataColumnType = value;
            SendPropertyChanged(nameof(ConfigurationCalculationDataColumnType));
        }
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="NumericRangeFrom"/> or the <see cref="NumericRangeTo"/> values are overridden.
    /// </summary>
    public bool ConsiderNumericRange => NumericRangeFrom.HasValue || NumericRangeTo.HasValue;

    /// <summary>
    /// Get or set the <see cref="ConfigurationCalculationDataType"/> of the ConfigurationCalculationDataColumn
    /// </summary>
    public ConfigurationCalculationDataType DataType
    {
        // On deserialization this field is filled directly, so the setter's alignment logic does
        // not run.
        get => dataType;

        set
        {
            // The alignment defaults are applied even when the value does not change.
            // Notifications are sent only when it does.
            bool dataTypeChanged = dataType != value;
            dataType = value;

            // String and Text align left by default. Every other type, including UnKnown, aligns
            // right.
            bool isStringLikeDataType = value is ConfigurationCalculationDataType.String or ConfigurationCalculationDataType.Text;

            if (!TextAlignmentIsManuallySet)
            {
                _textAlignment = isStringLikeDataType ? ColumnTextAlignment.Left : ColumnTextAlignment.Right;
            }

            if (dataTypeChanged)
            {
                SendPropertyChanged(nameof(IsNumeric));
                SendPropertyChanged(nameof(TextAlignment));
            }
        }
    }

    /// <summary>
    /// Gets or sets the number of decimal places displayed in the column.
    /// </summary>
    [DataMember]
    public byte? DecimalPlaces { get; set; }

    /// <summary>
    /// Gets a format string used for displaying numeric and date values.
    /// </summary>
    public string DisplayFormat
    {
        get
        {
            // Standard .NET format strings: "G" is the general date with long time, and "d" is the
            // short date.
            if (DataType == ConfigurationCalculationDataType.DateTime)
            {
                return "G";
            }

            if (DataType == ConfigurationCalculationDataType.Date)
            {
                return "d";
            }

            // Null or 0 decimal places fall through to "N0". A value of 2 gives "N2".
            if (DecimalPlaces is > 0)
            {
                return $"N{DecimalPlaces}";
            }

            return "N0";
        }
    }

    /// <summary>
    /// An indexer binding path keyed by the unique field name. For example, "Item.Price" becomes
    /// "[Item_Price].Value".
    /// </summary>
    public string FieldBindingPath => $"[{UniqueFieldName}].Value";

    /// <summary>
    /// Get or set the fieldDataType
    /// </summary>
    [DataMember]
    public FieldDataType FieldDataType { get; set; }

    /// <summary>
    /// Gets or sets the name of the field backing this column.
    /// </summary>
    [DataMember]
    public virtual string FieldName { get; set; }

    /// <summary>
    /// Gets or sets the fixed style of the column
    /// </summary>
    [DataMember]
    public ColumnFixation FixedStyle { get; set; }

    /// <summary>
    /// Gets or sets the full path of the field backing this column used for accessing properties on a column's item from a tree structure list.
    /// </summary>
    /// <remarks>This property is used for grid columns with <see cref="ColumnDataMode.Custom"/>.</remarks>
    [DataMember]
    public virtual string FullyQualifiedFieldName
    {
        get => _fullyQualifiedFieldName;

        set
        {
            _fullyQualifiedFieldName = value;
            // A null value gives a null UniqueFieldName. Dots become underscores
            // so that the name can be used as an indexer key in FieldBindingPath.
            UniqueFieldName = FullyQualifiedFieldName?.Replace('.', '_');
        }
    }

    public virtual string HeaderText
    {
        get
        {
            // Both null and empty fall back to FieldName.
            if (!string.IsNullOrEmpty(_headerText))
            {
                return _headerText;
            }

            return FieldName;
        }

        set => _headerText = value;
    }

    [DataMember]
    public bool IsAutoAccumulate { get; set; }

    /// <summary>
    /// Gets a value indicating whether the column is fixed to the left or right side of the grid.
    /// </summary>
    public virtual bool IsFixed => FixedStyle != ColumnFixation.None;

    /// <summary>
    /// Read by ConfigurationCalculationDataColumnOrder to decide which columns get their order
    /// reversed.
    /// </summary>
    public virtual bool IsFixedRight => FixedStyle == ColumnFixation.Right;

    /// <summary>
    /// Gets or Sets whether the CalculationDataColumnBase is hidden
    /// </summary>
    [DataMember]
    public bool IsHidden { get; set; }

    /// <summary>
    /// Gets a value indicating whether the column is numeric.
    /// </summary>
    public bool IsNumeric => DataType == ConfigurationCalculationDataType.Double || DataType == ConfigurationCalculationDataType.Integer;

    [DataMember]
    public virtual bool IsReadOnly { get; set; }

    public bool IsString => DataType == ConfigurationCalculationDataType.String || DataType == ConfigurationCalculationDataType.Text;

    /// <summary>
    /// Get a value indicating what the maxlenght of a strin within the column is
    /// </summary>
    [DataMember]
    public int MaxLength { get; set; }

    /// <summary>
    /// Gets or sets the lower numeric limit used for this column.
    /// </summary>
    [DataMember]
    public decimal? NumericRangeFrom { get; set; }

    /// <summary>
    /// Gets or sets the upper numeric limit used for this column.
    /// </summary>
    [DataMember]
    public decimal? NumericRangeTo { get; set; }

    [DataMember]
    public int Position { get; set; }

    [DataMember]
    public List<string> Range { get; set; }

    [DataMember]
    public List<string> RangeDisplayNames { get; set; }

    [DataMember]
    public List<string> ReferenceHintParameters { get; set; }

    [DataMember]
    public string ReferenceHintTermId { get; set; }

    /// <summary>
    /// Not serialized, unlike IsReadOnly.
    /// </summary>
    public virtual bool ShouldBeReadOnly { get; set; }

    /// <summary>
    /// Gets or Sets the horizontal text alignment of the column.
    /// </summary>
    public ColumnTextAlignment TextAlignment
    {
        get => _textAlignment;
        set
        {
            // Once set here, later DataType changes no longer overwrite the alignment. The flag is
            // serialized, so this persists across transfer.
            TextAlignmentIsManuallySet = true;
            _textAlignment = value;
        }
    }

    /// <summary>
    /// Get or Sets a ToolTip for the CellEditors
    /// </summary>
    [DataMember]
    public string ToolTip { get; set; }

    /// <summary>
    /// Gets or sets a unique field name for the column.
    /// </summary>
    public virtual string UniqueFieldName { get; set; }

    /// <summary>
    /// Get or set the witdh of the CalculationDataColumnBase
    /// </summary>
    [DataMember]
    public double Width { get; set; }

    [DataMember]
    private bool TextAlignmentIsManuallySet { get; set; }

    /// <summary>
    /// Initialisiert eine neue Instanz der <see cref="ConfigurationCalculationDataColumnBase" />-Klasse
    /// </summary>
    public ConfigurationCalculationDataColumnBase()
    {
        ColumnId = Guid.NewGuid();
        ReferenceHintTermId = string.Empty;
        ReferenceHintParameters = [];
        // Setting Double here gives the default right alignment through the DataType setter.
        DataType = ConfigurationCalculationDataType.Double;
        IsReadOnly = false;
        ConfigurationCalculationDataColumnType = ConfigurationCalculationDataColumnType.Undefined;
        Width = 100;
        IsHidden = false;
        // Both limits hold values by default, so ConsiderNumericRange is true unless a limit is
        // set to null.
        NumericRangeFrom = decimal.MinValue;
        NumericRangeTo = decimal.MaxValue;
    }

    /// <summary>
    /// Send a changed message
    /// </summary>
    /// <param name="propertyName">The name of the property that has been changed</param>
    protected virtual void SendPropertyChanged(string propertyName)
    {
        _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #region INotifyPropertyChanged Members

    /// <summary>
    /// An explicit accessor over a private event lets SendPropertyChanged invoke it from any
    /// override.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged
    {
        add => _propertyChanged += value;
        remove => _propertyChanged -= value;
    }

    private event PropertyChangedEventHandler _propertyChanged;

    #endregion
}
