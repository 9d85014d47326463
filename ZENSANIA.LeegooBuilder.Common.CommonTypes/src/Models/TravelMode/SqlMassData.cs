using System.Runtime.Serialization;
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;

/// <summary>
/// Defines a "SqlMassData" structure/class to store large amount of sql data, including the data flor SqlMassDataTable items
///
/// <para>
///  The "SqlMassData" can be stored as an XML, we then can transfer "SqlMassData" class to client sites via "Backup/Restore".
/// </para>
/// </summary>
[Serializable]
[DataContract]
[KnownType(typeof(SqlMassDataTables))]
public class SqlMassData
{
    #region Tables

    /// <summary>
    /// Gets or sets the table data/structure.
    /// </summary>
    /// <value>
    /// The table data/structure.
    /// </value>
    [DataMember]
    public SqlMassDataTables Tables { get; set; }

    /// <summary>Creates a new instance of the <see cref="SqlMassData"/> class.</summary>
    public SqlMassData()
    {
        // Starts with an empty list so the AddTable helpers can append without null checks.
        Tables = new SqlMassDataTables();
    }

    /// <summary>
    /// Helper function to add a Data table to the saved data under the existing filename.
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="fileName"></param>
    public void AddTable(string tableName, string fileName)
    {
        // Only the file name is recorded; the data stays in the named file and TableData and
        // CompressedTableData remain null.
        var table = new SqlMassDataTable();

        table.TableName = tableName;
        table.FileName = fileName;

        this.Tables.Add(table);
    }

    /// <summary>
    /// Helper function to add a Data table to the saved data
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="stream"></param>
    public void AddTable(string tableName, Stream stream)
    {
        // The stream is stored by reference, so the caller must keep it open until the export is
        // serialized.
        var table = new SqlMassDataTable();

        table.TableName = tableName;
        table.TableData = stream;

        this.Tables.Add(table);
    }

    /// <summary>
    /// Helper function to add a Data table to the saved data
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="compressedStream"></param>
    public void AddCompressedTable(string tableName, MemoryStream compressedStream)
    {
        // Stored by reference like AddTable; the stream position is not reset here.
        var table = new SqlMassDataTable();

        table.TableName = tableName;
        table.CompressedTableData = compressedStream;

        this.Tables.Add(table);
    }

    #endregion
}

/// <summary>
/// SqlMassData Tables collection
/// <para>
/// Please note: Have to use custom List<T> type "SqlMassDataTables" insted of a List<SqlMassDataTable> cause the parent type SqlMassData had to be KnownType.
/// </para>
/// </summary>
[Serializable]
[DataContract]
[KnownType(typeof(SqlMassDataTable))]
public class SqlMassDataTables : List<SqlMassDataTable>
{
    #region private members

    /// <summary>
    /// The lock is static, so adds on all SqlMassDataTables instances are serialized against each
    /// other.
    /// </summary>
    private static Object _lock = new Object();

    #endregion

    #region methods

    /// <summary>
    /// Adds the db table for SqlMassData
    /// </summary>
    new public void Add(SqlMassDataTable table)
    {
        // Only this Add is guarded; other List members and calls through a List<SqlMassDataTable>
        // reference bypass the lock.
        lock (_lock)
        {
            base.Add(table);
        }
    }

    #endregion
}

/// <summary>
/// SqlMassData Table class
/// </summary>
[Serializable]
[DataContract]
public class SqlMassDataTable
{
    /// <summary>
    /// Gets or sets the name of the table.
    /// </summary>
    /// <value>
    /// The name of the table.
    /// </value>
    [DataMember]
    public string TableName { get; set; }

    /// <summary>
    /// Gets or sets the name of the file that holds the table data.
    /// </summary>
    /// <value>
    /// The file name of the table data.
    /// </value>
    [DataMember]
    public string FileName { get; set; }

    /// <summary>
    /// Gets or sets the database table data.
    /// </summary>
    /// <value>
    /// The database table data.
    /// </value>
    [DataMember]
    public Stream TableData { get; set; }

    /// <summary>
    /// Gets or sets the compressed database table data.
    /// </summary>
    /// <value>
    /// The compressed database table data.
    /// </value>
    [DataMember]
    public MemoryStream CompressedTableData { get; set; }

    /// <summary>
    /// Gets or sets the rowCount of the database table.
    /// </summary>
    [DataMember]
    public int RowCount { get; set; }
}

/// <summary>
/// Models a travel mode information class for performance improvements. So we can get some informaion about the travel mode status prior we start "Backup/Restore"
///
/// <para>
/// The information are calculated using SQL opcodes, so we don't have to pull the whole data from database to calculating the infos.
/// </para>
/// </summary>
public class TravelModeInfo
{
    #region public propreties

    /// <summary>
    /// Gets/sets the Last synchronisation time.
    /// </summary>
    public DateTime? LastSynchronisationTime { get; set; }

    /// <summary>
    /// Gets/sets the name of the Master database app/company database
    /// </summary>
    public string MasterDatabaseName { get; set; }

    /// <summary>
    /// Gets/sets the ID of the Master database app/company database
    /// </summary>
    public int? MasterDatabaseId { get; set; }

    /// <summary>
    /// Gets/sets the LastRestoreHistoryDate of the Master database app/company database
    /// </summary>
    public DateTime? MasterDatabaseLastRestoreHistoryDate { get; set; }

    /// <summary>
    /// Gets/sets the LastRestoreHistoryId of the Master database app/company database
    /// </summary>
    public int? MasterDatabaseLastRestoreHistoryId { get; set; }

    /// <summary>
    /// Gets/sets the LastRestoreHistoryUserName of the Master database app/company database
    /// </summary>
    public string MasterDatabaseLastRestoreHistoryUserName { get; set; }

    /// <summary>
    /// Gets/sets the current used <code>CHANGETABLE(VERSION ...)</code> value of the Master/CRM database.
    /// </summary>
    public long CurrentChangeTrackingVersion { get; set; }

    /// <summary>
    /// Gets/sets the <code>min_valid_version</code> value of the used database table.
    ///
    /// <para>
    /// If this value is smaller than LocalChangeTrackingVersion then the tables would be in a bad state ;-(
    /// In this case, ALL tables need to be reset and requery from scratch.
    /// </para>
    /// </summary>
    public long MinimalUsedChangeTrackingVersion { get; set; }

    /// <summary>
    /// Gets/sets the number of tables which need to be fully copied.
    /// </summary>
    public long CountOfTablesWichNeedsToBeFullCopied { get; set; }

    /// <summary>
    /// Gets/set the local TravelMode used <code>CHANGETABLE(VERSION ...)</code> value
    /// </summary>
    public long LocalChangeTrackingVersion { get; set; }

    /// <summary>
    /// Gets/Sets the number of rows inserted since last replication.
    /// </summary>
    public long NumberOfInsertedRowsSinceLastReplciation { get; set; }

    /// <summary>
    /// Gets/Sets the number of rows updated since last replication.
    /// </summary>
    public long NumberOfUpdatedRowsSinceLastReplciation { get; set; }

    /// <summary>
    /// Gets/Sets the number of rows deleted since last replication.
    /// </summary>
    public long NumberOfDeletedRowsSinceLastReplciation { get; set; }

    /// <summary>
    /// "Number of days" to hold the data in change tracking tables on CRM side, this means "delete data in change tracking table on CRM if the versionnumber include this date"
    /// </summary>
    public double RetentionPeriod { get; set; }

    /// <summary>
    /// True, if change tracking automatic data deletion is on.
    /// </summary>
    public bool IsAutoCleanupOn { get; set; }

    /// <summary>
    /// Gets or sets the local database host.
    /// </summary>
    /// <value>
    /// The local database host.
    /// </value>
    public string LocalDatabaseHost { get; set; }

    /// <summary>
    /// Gets/Sets the name of the local SQL Server instance.
    /// </summary>
    /// <value>
    /// SQL Server instance name
    /// </value>
    public string ServerInstanceName { get; set; }

    /// <summary>
    /// Gets/Sets with is the editon of the local SQL Server instance (ExpressEdition or StandardEdition).
    /// </summary>
    /// <value>
    /// SQL Server instance edition
    /// </value>
    public string EditionInstalled { get; set; }

    /// <summary>
    /// Gets/Sets the version of the local SQL Server instance.
    /// </summary>
    /// <value>
    /// SQL Server instance version
    /// </value>
    public string ProductBuildLevel { get; set; }

    /// <summary>
    /// Gets/Sets the major-version of the local SQL Server instance.
    /// </summary>
    /// <value>
    /// SQL Server instance major-version
    /// </value>
    public string MajorVersion { get; set; }

    /// <summary>
    /// Gets/Sets the service pack of the local SQL Server instance.
    /// </summary>
    /// <value>
    /// SQL Server instance service pack
    /// </value>
    public string ServicePack { get; set; }

    /// <summary>
    /// Gets/Sets the engine edition of the local SQL Server instance.
    /// </summary>
    /// <value>
    /// SQL Server instance engine edition
    /// </value>
    public string EngineEdition { get; set; }

    /// <summary>
    /// Gets/Sets the name of the local cluster node.
    /// </summary>
    /// <value>
    /// Name of the local cluster node
    /// </value>
    public string CurrentNodeName { get; set; }

    /// <summary>
    /// Gets/Sets the collation of the local SQL Server instance.
    /// </summary>
    /// <value>
    /// Collation type
    /// </value>
    public string CollationType { get; set; }

    /// <summary>
    /// Gets/Sets the cluster mode (0/1) of the local SQL Server instance.
    /// </summary>
    /// <value>
    /// The cluster mode.
    /// </value>
    public string IsClustered { get; set; }

    /// <summary>
    /// Gets/Sets the authentication mode of the local SQL Server instance.
    /// </summary>
    /// <value>
    /// The authentication mode.
    /// </value>
    public string AuthenticationMode { get; set; }

    /// <summary>
    /// Gets/Sets the current (Server) date and time.
    /// </summary>
    /// <value>
    /// Date and time
    /// </value>
    public string QueryData { get; set; }

    /// <summary>
    /// Gets/Sets the to get handled number of relevant tables (for CRM client module to display a progress bar, while executing synchronisation).
    /// </summary>
    /// <value>
    /// The number of relevant tables.
    /// </value>
    public int NumberOfRelevantTables { get; set; }

    /// <summary>
    /// Gets/Sets the number of relevant user tables.
    /// </summary>
    /// <value>
    /// The number of relevant user tables.
    /// </value>
    public int NumberOfRelevantUserTables { get; set; }

    #endregion
}
