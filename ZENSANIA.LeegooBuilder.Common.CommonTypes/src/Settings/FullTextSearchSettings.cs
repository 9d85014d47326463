namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;

using PrismCompatibility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

/// <summary>
/// Information about a full-text filter (document format handler)
/// </summary>
[Serializable]
[DataContract]
public class FullTextFilterInfo : BindableBase
{
    private string componentName = string.Empty;
    private string fullPath = string.Empty;
    private string version = string.Empty;
    private string manufacturer = string.Empty;

    /// <summary>
    /// Component name (e.g., "MSPDF.DLL")
    /// </summary>
    [DataMember(Order = 10)]
    public string ComponentName
    {
        get => componentName;
        set => SetProperty(ref componentName, value);
    }

    /// <summary>
    /// Full path to the filter DLL
    /// </summary>
    [DataMember(Order = 20)]
    public string FullPath
    {
        get => fullPath;
        set => SetProperty(ref fullPath, value);
    }

    /// <summary>
    /// File version
    /// </summary>
    [DataMember(Order = 30)]
    public string Version
    {
        get => version;
        set => SetProperty(ref version, value);
    }

    /// <summary>
    /// Manufacturer (e.g., "Microsoft Corporation")
    /// </summary>
    [DataMember(Order = 40)]
    public string Manufacturer
    {
        get => manufacturer;
        set => SetProperty(ref manufacturer, value);
    }
}

/// <summary>
/// Configuration of a full-text index for a searchable table
/// </summary>
[Serializable]
[DataContract]
public class FullTextIndexStatus : BindableBase, IDataErrorInfo
{
    private string tableName;
    private string binaryColumn;
    private string extensionColumn;
    private bool indexExists;
    private FullTextPopulationStatus populationStatus;
    private int itemCount;
    private bool isBuiltIn;

    /// <summary>
    /// Table name. Must start with "Z_" for custom indexes.
    /// </summary>
    [DataMember(Order = 10)]
    public string TableName
    {
        get => tableName;
        set => SetProperty(ref tableName, value);
    }

    /// <summary>
    /// Column containing the binary document content
    /// </summary>
    [DataMember(Order = 20)]
    public string BinaryColumn
    {
        get => binaryColumn;
        set => SetProperty(ref binaryColumn, value);
    }

    /// <summary>
    /// Column containing the file extension (e.g., ".pdf", ".docx")
    /// </summary>
    [DataMember(Order = 30)]
    public string ExtensionColumn
    {
        get => extensionColumn;
        set => SetProperty(ref extensionColumn, value);
    }

    /// <summary>
    /// True when the full-text index exists in the database
    /// </summary>
    [DataMember(Order = 40)]
    public bool IndexExists
    {
        get => indexExists;
        set => SetProperty(ref indexExists, value);
    }

    /// <summary>
    /// Population status of the index
    /// </summary>
    [DataMember(Order = 50)]
    public FullTextPopulationStatus PopulationStatus
    {
        get => populationStatus;
        set => SetProperty(ref populationStatus, value);
    }

    /// <summary>
    /// Approximate number of items in the index
    /// </summary>
    [DataMember(Order = 60)]
    public int ItemCount
    {
        get => itemCount;
        set => SetProperty(ref itemCount, value);
    }

    /// <summary>
    /// True for built-in indexes that should not be removable
    /// </summary>
    [DataMember(Order = 70)]
    public bool IsBuiltIn
    {
        get => isBuiltIn;
        set => SetProperty(ref isBuiltIn, value);
    }

    /// <summary>
    /// True if user can edit this index (not built-in and doesn't have index yet)
    /// </summary>
    [IgnoreDataMember]
    public bool IsEditable => !IsBuiltIn && !IndexExists;

    /// <summary>
    /// Returns the first error among the three validated columns in a fixed order, or an empty
    /// string when all of them are valid.
    /// </summary>
    string IDataErrorInfo.Error
    {
        get
        {
            string[] columnsToValidate = new string[]
            {
                nameof(TableName),
                nameof(BinaryColumn),
                nameof(ExtensionColumn)
            };

            // Runs the indexer for each column, so the column order decides which message is
            // reported first.
            string error = columnsToValidate.Select(column => ((IDataErrorInfo)this)[column])
                .FirstOrDefault(error => !string.IsNullOrEmpty(error));

            return error ?? string.Empty;
        }
    }

    /// <summary>
    /// Returns resource-style keys rather than display text; an empty string means valid.
    /// </summary>
    string IDataErrorInfo.this[string columnName]
    {
        get
        {
            string result = string.Empty;

            switch (columnName)
            {
                case nameof(TableName):
                    // The Z_ prefix test is case insensitive and is skipped for built-in indexes;
                    // a blank name falls through to the required check.
                    if (!IsBuiltIn && !string.IsNullOrWhiteSpace(TableName) &&
                        !TableName.StartsWith("Z_", StringComparison.OrdinalIgnoreCase))
                    {
                        result = "OnlyZTablesAllowed";
                    }
                    else if (string.IsNullOrWhiteSpace(TableName))
                    {
                        result = "TableNameRequired";
                    }
                    break;

                case nameof(BinaryColumn):
                    if (string.IsNullOrWhiteSpace(BinaryColumn))
                    {
                        result = "BinaryColumnRequired";
                    }
                    break;

                case nameof(ExtensionColumn):
                    if (string.IsNullOrWhiteSpace(ExtensionColumn))
                    {
                        result = "ExtensionColumnRequired";
                    }
                    break;
            }

            return result;
        }
    }
}

/// <summary>
/// Complete full-text search settings
/// </summary>
[Serializable]
[DataContract]
public class FullTextSearchSettings : BindableBase
{
    private bool isComponentInstalled;
    private bool catalogExists;

    /// <summary>
    /// True if Full-Text Search is installed on SQL Server
    /// </summary>
    [DataMember(Order = 10)]
    public bool IsComponentInstalled
    {
        get => isComponentInstalled;
        set => SetProperty(ref isComponentInstalled, value);
    }

    /// <summary>
    /// True if the full-text catalog exists
    /// </summary>
    [DataMember(Order = 20)]
    public bool CatalogExists
    {
        get => catalogExists;
        set => SetProperty(ref catalogExists, value);
    }

    /// <summary>
    /// Status of all configured indexes
    /// </summary>
    [DataMember(Order = 30)]
    public List<FullTextIndexStatus> IndexStatuses
    {
        get => indexStatuses;
        set => SetProperty(ref indexStatuses, value);
    }

    /// <summary>
    /// List of supported document formats
    /// </summary>
    [DataMember(Order = 40)]
    public List<FullTextFilterInfo> SupportedFormats
    {
        get => supportedFormats;
        set => SetProperty(ref supportedFormats, value);
    }

    private List<FullTextIndexStatus> indexStatuses = new();
    private List<FullTextFilterInfo> supportedFormats = new();
}
