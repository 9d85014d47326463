/*
 * Synchronises a local trip database with a master SQL Server database through SQL Server change
 * tracking, and keeps its bookkeeping in SYS_LOG rows. Instance readers query the master provider
 * for whole tables, ID-ordered pages, or the rows inserted, updated or deleted between a stored
 * version and a maximum version. Each row read is packed into an in-memory serialised DataSet by
 * ReadAndSerialize. The instance writers apply those streams to the trip provider by bulk copy, by
 * a bulk copy into a staging table followed by a joined UPDATE, or by batched deletes. Static
 * helpers read and upsert SYS_LOG entries keyed by EVENT and DATA_1, such as versions, timestamps,
 * master identity, restore history, encrypted credentials and per-user locks.
 */
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using Microsoft.Data.SqlClient;
using ZENSANIA.Cryptor;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.SerializeHelper.Serializers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using MoreLinq;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode;

public class SqlChangeTrackingHandler
{
    /// <summary>
    /// Command timeout that ReadAndSerialize puts on the provider only while a bulk read runs; the
    /// previous value is restored afterwards.
    /// </summary>
    internal const int MassDataReadCommandTimeoutSeconds = 300;

    /// <summary>
    /// Passed with _salt to Cryptor.Encrypt and Cryptor.Decrypt; stored credentials can only be
    /// read back with the same pair that wrote them.
    /// </summary>
    internal static string _password =
        @"PASSWORD_PLACEHOLDER";

    internal static string _salt =
        @"SALT_PLACEHOLDER";

    /// <summary>
    /// Every read goes through this provider: change tables, counts, sizes and full or partial
    /// table data.
    /// </summary>
    private SqlLeegooBuilderProvider ProviderToMasterDb { get; set; }

    /// <summary>
    /// Target of DeleteRows, InsertRows, UpdateRows and the staging table used by UpdateRows.
    /// </summary>
    private SqlLeegooBuilderProvider ProviderToTripDb { get; set; }

    public SqlChangeTrackingHandler(SqlLeegooBuilderProvider providerToMasterDb, SqlLeegooBuilderProvider providerToTripDb)
    {
        ProviderToMasterDb = providerToMasterDb;
        ProviderToTripDb = providerToTripDb;
    }

    /// <summary>
    /// Removes every 'LockTravelMode' row for the user and so undoes SetLock; when no row exists
    /// the delete simply affects nothing.
    /// </summary>
    public static void ClearLock(SqlLeegooBuilderProvider provider, Guid userId)
    {
        provider.ExecuteNonQuery(CommandType.Text, $"delete from SYS_LOG where EVENT='LockTravelMode' and DATA_1='{userId}'");
    }

    /// <summary>
    /// Deletes in batches of 50 IDs, one DELETE with an IN list of braced GUID literals per batch;
    /// 120 IDs give three statements of 50, 50 and 20. The result is the number of IDs passed in,
    /// not rows actually removed, so IDs already missing still count. An empty list runs nothing
    /// and returns 0.
    /// </summary>
    public long DeleteRows(string tableName, List<Guid> deletedRowsIds)
    {
        SqlScriptExecuter scriptExecuter = new SqlScriptExecuter();
        string table = QuoteName(tableName);
        string idColumn = QuoteName(tableName + "_ID");
        foreach (Guid[] idArray in deletedRowsIds.Batch(50))
        {
            String whereClause = String.Join(",", idArray.Select(item => "'{" + item + "}'"));
            string script = $"delete from dbo.{table} where {idColumn} in ({whereClause})";
            scriptExecuter.ExecuteScript(ProviderToTripDb, script);
        }
        return deletedRowsIds.Count;
    }

    /// <summary>
    /// Reads a stream in the format ReadAndSerialize writes; a failed deserialisation throws
    /// through ThrowIfNotSuccessful instead of returning a null DataSet.
    /// </summary>
    public static DataSet DeserializeToDataSet(Stream inputStream)
    {
        Result<DataSet> result = DataSetSerializer.DeserializeFromStream(inputStream);
        result.ThrowIfNotSuccessful();
        return result.Value;
    }

    /// <summary>
    /// Loads the entire master table into one serialised SqlMassDataTable.
    /// </summary>
    public SqlMassDataTable GetAllRows(string tableName)
    {
        string query = $"select * from dbo.{QuoteName(tableName)}";
        return ReadAndSerialize(ProviderToMasterDb, tableName, query);
    }

    /// <summary>
    /// Database-wide current change tracking version; DBNull, which the function returns when
    /// change tracking is not enabled on the database, maps to 0.
    /// </summary>
    public static long GetCurrentChangeTrackingVersion(SqlLeegooBuilderProvider provider)
    {
        object versionObject = provider.ExecuteScalar(CommandType.Text, @"SELECT CHANGE_TRACKING_CURRENT_VERSION()");
        return (versionObject is DBNull) ?  0L  : (long)versionObject;
    }

    /// <summary>
    /// Lists IDs deleted in master after currentChangeTrackingVersion and up to
    /// maxChangeTrackingVersion inclusive. The upper bound pins the window, so changes made after
    /// it are left for a later call. The first column is read with GetGuid, so the ID column must
    /// be a uniqueidentifier.
    /// </summary>
    public List<Guid> GetDeletedRows(string tableName, long currentChangeTrackingVersion, long maxChangeTrackingVersion)
    {
        List<Guid> deletedRowsIds = new List<Guid>();
        string query = $@"SELECT {QuoteName(tableName + "_ID")} FROM CHANGETABLE(CHANGES dbo.{QuoteName(tableName)}, {currentChangeTrackingVersion}) AS CT where SYS_CHANGE_OPERATION='D' and SYS_CHANGE_VERSION <= {maxChangeTrackingVersion}";       
        using (IDataReader reader = ProviderToMasterDb.ExecuteReader(CommandType.Text, query))
            while (reader.Read())
                deletedRowsIds.Add(reader.GetGuid(0));
        return deletedRowsIds;
    }

    /// <summary>
    /// Returns null rather than an empty table when the window holds no inserts, so callers must
    /// check for null. Otherwise it reads the current master rows whose IDs appear as inserts in
    /// the window, using the same bounds as GetNumberOfInsertedRows.
    /// </summary>
    public SqlMassDataTable GetInsertedRows(string tableName, long currentChangeTrackingVersion, long maxChangeTrackingVersion)
    {
        string table = QuoteName(tableName);
        string idColumn = QuoteName(tableName + "_ID");
        string query = $@"SELECT COUNT(*) FROM CHANGETABLE(CHANGES dbo.{table}, {currentChangeTrackingVersion}) AS CT where SYS_CHANGE_OPERATION='I' and SYS_CHANGE_VERSION <= {maxChangeTrackingVersion}";
        // COUNT(*) yields an int, which is why the scalar is unboxed as int.
        if ((int)ProviderToMasterDb.ExecuteScalar(CommandType.Text, query) == 0)
            return null;
        query = $@"select * from dbo.{table} where {idColumn} in ( " +
                $@"SELECT {idColumn} FROM CHANGETABLE(CHANGES dbo.{table}, {currentChangeTrackingVersion}) AS CT where SYS_CHANGE_OPERATION='I' and SYS_CHANGE_VERSION <= {maxChangeTrackingVersion} " +
                $@")";
        return ReadAndSerialize(ProviderToMasterDb, tableName, query);
    }

    /// <summary>
    /// Reads the value SetLastSynchronisationTimestamp writes as 17 digits in yyyyMMddHHmmssfff
    /// form. A null provider, a missing or empty value, or text that does not match the format all
    /// give null.
    /// </summary>
    public static DateTime? GetLastSynchronisationTimestamp(SqlLeegooBuilderProvider provider)
    {
        string version = (provider != null) ? (string)provider.ExecuteScalar(CommandType.Text, @"select DATA_2 from SYS_LOG WHERE EVENT='TravelMode' and DATA_1='LastSynchronisationTimestamp'") : String.Empty;
        if (String.IsNullOrEmpty(version))
            return null;
        try
        {
            // ParseExact needs the exact 17-digit layout; anything else throws and is turned into
            // null by the catch below.
            return DateTime.ParseExact(version, "yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
        }
        catch
        {
            return null;
        }
    }    

    /// <summary>
    /// Returns the version stored by SetLocalChangeTrackingVersion, or 0 for a null provider or
    /// DBNull; Convert.ToInt64 accepts the value whether it comes back as text or as a number.
    /// </summary>
    public static long GetLocalChangeTrackingVersion(SqlLeegooBuilderProvider provider)
    {
        if (provider == null)
            return 0L;
        object versionObject = provider.ExecuteScalar(CommandType.Text, @"select DATA_2 from SYS_LOG where EVENT = 'TravelMode' and DATA_1 = 'LocalChangeTrackingVersion'");
        return (versionObject is DBNull) ? 0L : Convert.ToInt64(versionObject);
    }

    /// <summary>
    /// Minimum valid change tracking version of one table; a stored version below it can no longer
    /// be passed to CHANGETABLE. If the table is not tracked the function yields NULL, so this call
    /// enables tracking with column tracking and returns 0, a side effect on the first call per
    /// table.
    /// </summary>
    public static long GetMinimalChangeTrackingVersion(SqlLeegooBuilderProvider provider, string tableName)
    {
        // The bracketed name sits inside a string literal for OBJECT_ID, so single quotes are
        // doubled as well.
        object version = provider.ExecuteScalar(CommandType.Text,
            $@"select CHANGE_TRACKING_MIN_VALID_VERSION(OBJECT_ID('dbo.{QuoteName(tableName).Replace("'", "''")}'))");
        if (version == DBNull.Value)
        {
            string query =
                $@"ALTER TABLE [dbo].{QuoteName(tableName)} ENABLE CHANGE_TRACKING WITH(TRACK_COLUMNS_UPDATED = ON)";
            provider.ExecuteNonQuery(CommandType.Text, query);
            version = 0L;
        }
        // CHANGE_TRACKING_MIN_VALID_VERSION returns bigint, so the boxed value unboxes directly to
        // long.
        return (long) version;
    }

    /// <summary>
    /// Counts deletes in the same window GetDeletedRows reads.
    /// </summary>
    public int GetNumberOfDeletedRows(string tableName, long currentChangeTrackingVersion, long maxChangeTrackingVersion)
    {
        return (int)ProviderToMasterDb.ExecuteScalar(CommandType.Text,
            $@"select COUNT(*) from ChangeTable(Changes dbo.{QuoteName(tableName)}, {currentChangeTrackingVersion}) as ct where SYS_CHANGE_OPERATION = 'D' and SYS_CHANGE_VERSION <= {maxChangeTrackingVersion}");
    }

    /// <summary>
    /// Counts inserts in the same window GetInsertedRows uses for its null check.
    /// </summary>
    public int GetNumberOfInsertedRows(string tableName, long currentChangeTrackingVersion, long maxChangeTrackingVersion)
    {
        return (int)ProviderToMasterDb.ExecuteScalar(CommandType.Text,
            $@"select COUNT(*) from ChangeTable(Changes dbo.{QuoteName(tableName)}, {currentChangeTrackingVersion}) as ct where SYS_CHANGE_OPERATION = 'I' and SYS_CHANGE_VERSION <= {maxChangeTrackingVersion}");
    }

    /// <summary>
    /// Counts updates in the same window GetUpdatedRows uses for its null check.
    /// </summary>
    public int GetNumberOfUpdatedRows(string tableName, long currentChangeTrackingVersion, long maxChangeTrackingVersion)
    {
        return (int)ProviderToMasterDb.ExecuteScalar(CommandType.Text,
            $@"select COUNT(*) from ChangeTable(Changes dbo.{QuoteName(tableName)}, {currentChangeTrackingVersion}) as ct where SYS_CHANGE_OPERATION = 'U' and SYS_CHANGE_VERSION <= {maxChangeTrackingVersion}");
    }

    /// <summary>
    /// Reads up to rowCount rows whose ID is at least firstId, in ID order. With IDs from
    /// GetSortedIds and a rowCount of 1000, passing the ID at position 1000 returns the second
    /// page. Both methods sort in SQL Server, so they share the same uniqueidentifier ordering.
    /// </summary>
    public SqlMassDataTable GetPartialRows(string tableName, long rowCount, Guid firstId)
    {
        string table = QuoteName(tableName);
        string idColumn = QuoteName(tableName + "_ID");
        string query = $"select * from dbo.{table} where {idColumn} in (select top {rowCount} {idColumn} from dbo.{table} where {idColumn} >= '{firstId}' order by {idColumn})";
        return ReadAndSerialize(ProviderToMasterDb, tableName, query);
    }

    /// <summary>
    /// Row count of the master table, unboxed as int from COUNT(*).
    /// </summary>
    public int GetRowCount(string tableName)
    {
        return (int)ProviderToMasterDb.ExecuteScalar(CommandType.Text, $@"select COUNT(*) from dbo.{QuoteName(tableName)}");
    }

    /// <summary>
    /// Size in KB, summing total_pages over all allocation units of the table's partitions at 8 KB
    /// per page; 1250 pages give 10000 KB. The name goes into an N'' literal, so its quotes are
    /// doubled.
    /// </summary>
    public long GetSize(string tableName)
    {
        return (long)ProviderToMasterDb.ExecuteScalar(CommandType.Text, $@"select SUM(total_pages) * 8 as SizeInKB from sys.allocation_units
                                                                           where container_id in (select partition_id from sys.partitions 
                                                                           where object_id = (select object_id from sys.tables where schema_id = (select schema_id from sys.schemas where name='dbo') and name = N'{tableName.Replace("'", "''")}'))");
    }

    /// <summary>
    /// All IDs of the master table in SQL Server's order for the ID column; "order by 1" refers to
    /// the first selected column.
    /// </summary>
    public List<Guid> GetSortedIds(string tableName)
    {
        List<Guid> ids = new List<Guid>();
        string query = $"select {QuoteName(tableName + "_ID")} from dbo.{QuoteName(tableName)} order by 1";
        using (IDataReader reader = ProviderToMasterDb.ExecuteReader(CommandType.Text, query))
            while (reader.Read())
                ids.Add(reader.GetGuid(0));
        return ids;
    }

    /// <summary>
    /// Same pattern as GetInsertedRows for updates: null when the window holds none, otherwise the
    /// current master rows behind the updated IDs.
    /// </summary>
    public SqlMassDataTable GetUpdatedRows(string tableName, long currentChangeTrackingVersion, long maxChangeTrackingVersion)
    {
        string table = QuoteName(tableName);
        string idColumn = QuoteName(tableName + "_ID");
        string query = $@"SELECT COUNT(*) FROM CHANGETABLE(CHANGES dbo.{table}, {currentChangeTrackingVersion}) AS CT where SYS_CHANGE_OPERATION='U' and SYS_CHANGE_VERSION <= {maxChangeTrackingVersion}";
        if ((int)ProviderToMasterDb.ExecuteScalar(CommandType.Text, query) == 0)
            return null;
        query = $@"select * from dbo.{table} where {idColumn} in (" +
                $@"SELECT {idColumn} FROM CHANGETABLE(CHANGES dbo.{table}, {currentChangeTrackingVersion}) AS CT where SYS_CHANGE_OPERATION='U' and SYS_CHANGE_VERSION <= {maxChangeTrackingVersion} " +
                $@")";
        return ReadAndSerialize(ProviderToMasterDb, tableName, query);
    }

    /// <summary>
    /// Every row of the table whose SYS_BENUTZER_ID equals the user; the triple braces in the
    /// interpolation emit one literal brace on each side of the GUID.
    /// </summary>
    public SqlMassDataTable GetUsersFavorites(string tableName, Guid userId)
    {
        string query = $@"select * from dbo.{QuoteName(tableName)} where SYS_BENUTZER_ID = '{{{userId}}}'";
        return ReadAndSerialize(ProviderToMasterDb, tableName, query);
    }

    /// <summary>
    /// Bulk-inserts the serialised rows into the trip table and returns the row count after the
    /// copy minus the count before. Null or empty TableData returns 0 without opening a connection.
    /// The copy targets insertedRowsIds.TableName while the counts use tableName, so both must name
    /// the same table for the difference to mean anything.
    /// </summary>
    public long InsertRows(string tableName, SqlMassDataTable insertedRowsIds)
    {
        Stream tableData = null;
        long initialRowCount = 0;
        long finalRowCount = 0;
        if (insertedRowsIds.TableData?.Length > 0L)
        {
            tableData = insertedRowsIds.TableData;
            // Rewinds the stream, which may already have been read, so deserialisation starts at
            // its first byte.
            tableData.Position = 0L;
            using SqlConnection destinationConnection = new SqlConnection(ProviderToTripDb.CurrentDatabase.ConnectionString);
            destinationConnection.Open();
            initialRowCount = (int)destinationConnection.ExecuteScalar("select count(*) from dbo." + QuoteName(tableName));
            Result<DataSet> result = DataSetSerializer.DeserializeFromStream(tableData);
            result.ThrowIfNotSuccessful();
            using (SqlBulkCopy bulkCopy = new SqlBulkCopy(destinationConnection))
            {
                // The provider's DefaultCommandTimeout is divided by 1000 here; for example, a
                // value of 60000 gives a 60-second bulk copy timeout.
                bulkCopy.BulkCopyTimeout = ProviderToTripDb.DefaultCommandTimeout / 1000;
                bulkCopy.DestinationTableName = "dbo." + QuoteName(insertedRowsIds.TableName);
                // No ColumnMappings are set, so SqlBulkCopy maps columns by ordinal, and the
                // serialised column order must match the destination table.
                bulkCopy.WriteToServer(result.Value.Tables[0]);
            }
            // Closes the caller's stream, so the same SqlMassDataTable cannot be applied again
            // afterwards.
            tableData?.Close();
            GC.Collect();
            finalRowCount = (int)destinationConnection.ExecuteScalar("select count(*) from dbo." + QuoteName(tableName));
        }
        return finalRowCount - initialRowCount;
    }

    /// <summary>
    /// True when at least one lock row exists for the user, whatever its DATA_2; rows come from
    /// SetLock and go away through ClearLock.
    /// </summary>
    public static bool IsLocked(SqlLeegooBuilderProvider provider, Guid userId)
    {
        return (int)provider.ExecuteScalar(CommandType.Text, $@"select count(*) from SYS_LOG where EVENT='LockTravelMode' and DATA_1='{userId}'") > 0;
    }

    /// <summary>
    /// Runs the query with the 300-second timeout and restores the previous timeout in finally,
    /// even if the read throws. It loads into a DataSet and DataTable both named tableName,
    /// serialises the DataSet into a new MemoryStream, and rewinds the stream so consumers read
    /// from the start. RowCount is 0 when no table was loaded. The result is held fully in memory.
    /// </summary>
    public static SqlMassDataTable ReadAndSerialize(LeegooBuilderProvider provider, string tableName, string sqlCommandText)
    {
        DataSet dataSet = new DataSet(tableName);
        int commandTimeout = provider.DefaultCommandTimeout;
        SqlMassDataTable sqlMassDataTable;
        try
        {
            provider.DefaultCommandTimeout = MassDataReadCommandTimeoutSeconds;
            using (IDataReader reader = provider.ExecuteReader(CommandType.Text, sqlCommandText))
            {
                // OverwriteChanges loads the rows in the Unchanged state.
                dataSet.Load(reader, LoadOption.OverwriteChanges, tableName);
            }
        }
        finally
        {
            provider.DefaultCommandTimeout = commandTimeout;
        }
        sqlMassDataTable = new SqlMassDataTable
        {
            TableName = tableName,
            TableData = new MemoryStream(),
            RowCount = dataSet.Tables[tableName]?.Rows.Count ?? 0
        };
        DataSetSerializer.SerializeToStream(dataSet, sqlMassDataTable.TableData);
        sqlMassDataTable.TableData.Position = 0L;
        return sqlMassDataTable;
    }

    /// <summary>
    /// Sets retention in days and auto cleanup for the database named by the connection string's
    /// InitialCatalog; retention limits how far back CHANGETABLE windows stay valid.
    /// </summary>
    public static void SetChangeTrackingOptions(SqlLeegooBuilderProvider provider, int retention, bool autoCleanup)
    {
        provider.ExecuteNonQuery(CommandType.Text, $"ALTER DATABASE [{new SqlConnectionStringBuilder(provider.ConnectionString).InitialCatalog}] SET CHANGE_TRACKING (CHANGE_RETENTION = {retention} DAYS, AUTO_CLEANUP = {(autoCleanup ? "ON" : "OFF")})");
    }

    public static void SetLastSynchronisationTimestamp(SqlLeegooBuilderProvider provider, DateTime lastSynchronisationTimestamp)
    {
        provider.ExecuteNonQuery(CommandType.Text, $"UPDATE SYS_LOG SET DATA_2={lastSynchronisationTimestamp.ToString("yyyyMMddHHmmssfff")} WHERE EVENT='TravelMode' and DATA_1='LastSynchronisationTimestamp'; IF @@ROWCOUNT = 0 INSERT INTO SYS_LOG (SYS_LOG_ID, EVENT, DATA_1, DATA_2) VALUES (NEWID(), 'TravelMode', 'LastSynchronisationTimestamp', {lastSynchronisationTimestamp.ToString("yyyyMMddHHmmssfff")})");
    }

    /// <summary>
    /// Stores the version that GetLocalChangeTrackingVersion later returns, using the same upsert
    /// pattern.
    /// </summary>
    public static void SetLocalChangeTrackingVersion(SqlLeegooBuilderProvider provider, long currentChangeTrackingVersion)
    {
        provider.ExecuteNonQuery(CommandType.Text, $"UPDATE SYS_LOG SET DATA_2={currentChangeTrackingVersion} WHERE EVENT='TravelMode' and DATA_1='LocalChangeTrackingVersion'; IF @@ROWCOUNT = 0 INSERT INTO SYS_LOG (SYS_LOG_ID, EVENT, DATA_1, DATA_2) VALUES (NEWID(), 'TravelMode', 'LocalChangeTrackingVersion', {currentChangeTrackingVersion})");
    }

    /// <summary>
    /// An existing lock row gets DATA_2 set to 'pending'; a new row is inserted without DATA_2.
    /// </summary>
    public static void SetLock(SqlLeegooBuilderProvider provider, Guid userId)
    {
        provider.ExecuteNonQuery(CommandType.Text, $"UPDATE SYS_LOG SET DATA_2='pending' WHERE EVENT='LockTravelMode' and DATA_1='{userId}'; IF @@ROWCOUNT = 0 INSERT INTO SYS_LOG (SYS_LOG_ID, EVENT, DATA_1) VALUES (NEWID(), 'LockTravelMode', '{userId}')");
    }

    /// <summary>
    /// Deserialises the rows into a staging table named "_" plus tableName, created from the
    /// matching server table structure (matched case-insensitively). It then updates the live table
    /// from the staging table through a join and drops the staging table. The result is the number
    /// of staged rows, not the number of rows the UPDATE matched. Null or empty TableData returns
    /// 0.
    /// </summary>
    public long UpdateRows(string tableName, SqlMassDataTable updatedRowsIds, DataStructureInfo serverDataStructure)
    {
        Stream tableData = null;
        long tableRowCount = 0;
        if (updatedRowsIds.TableData?.Length > 0L)
        {
            tableData = updatedRowsIds.TableData;
            tableData.Position = 0L;
            using SqlConnection destinationConnection = new SqlConnection(ProviderToTripDb.CurrentDatabase.ConnectionString);
            destinationConnection.Open();
            DataSet result = DeserializeToDataSet(tableData);
            SqlDataStructureWriter schemaWriter = new SqlDataStructureWriter(ProviderToTripDb);
            var tableStructure = serverDataStructure.Tables.FirstOrDefault(item => item.Name.Equals(tableName, StringComparison.InvariantCultureIgnoreCase));
            string temporaryTableName = $"_{tableName}";
            // The staging name is fixed, so a leftover table from an interrupted run is dropped
            // before it is created again.
            if (SqlDatabaseManager.TableExists(ProviderToTripDb, temporaryTableName))
                SqlDatabaseManager.DropTable(ProviderToTripDb, temporaryTableName);
            schemaWriter.CreateTable(ProviderToTripDb, tableStructure, null, temporaryTableName);
            using (SqlBulkCopy bulkCopy = new SqlBulkCopy(destinationConnection))
            {
                bulkCopy.DestinationTableName = "dbo." + QuoteName(temporaryTableName);
                bulkCopy.WriteToServer(result.Tables[0]);
            }
            tableRowCount = (int)destinationConnection.ExecuteScalar("select count(*) from " + QuoteName(temporaryTableName));
            // Must run before the staging table is dropped on the next line.
            UpdateAllRowsFromTempTable(tableStructure, tableName, temporaryTableName);
            SqlDatabaseManager.DropTable(ProviderToTripDb, temporaryTableName);
            tableData?.Close();
            GC.Collect();
        }
        return tableRowCount;
    }

    /// <summary>
    /// Builds one UPDATE ... FROM ... INNER JOIN on the ID column that sets every structure column
    /// except the first, which Skip(1) treats as the ID. Columns ID, NAME and PRICE give SET
    /// [T].[NAME] = [_T].[NAME],[T].[PRICE] = [_T].[PRICE]. Staged rows with no matching ID in the
    /// live table change nothing.
    /// </summary>
    private void UpdateAllRowsFromTempTable(SqlTable tableStructure, string tableName, string tempTableName)
    {
        string table = QuoteName(tableName);
        string tempTable = QuoteName(tempTableName);
        string idColumn = QuoteName(tableName + "_ID");
        string query = "UPDATE dbo." + table + " SET ";
        List<string> columnTexts = new List<string>();
        tableStructure.Columns.Skip(1).ForEach(item => { columnTexts.Add($"{table}.{QuoteName(item.Name)} = {tempTable}.{QuoteName(item.Name)}"); });
        query = query + string.Join(",", columnTexts) + " ";
        query = query + $"FROM dbo." + table + " INNER JOIN " + tempTable + " " +
                                $"ON({table}.{idColumn} = {tempTable}.{idColumn})";
        SqlScriptExecuter sqlScriptExecuter = new SqlScriptExecuter();
        sqlScriptExecuter.ExecuteScript(ProviderToTripDb, query);
    }

    private static string QuoteName(string name)
    {
        // Brackets an identifier and doubles any closing bracket, so a]b becomes [a]]b]; quoting
        // the same way T-SQL QUOTENAME does lets names with special characters be used.
        return "[" + name.Replace("]", "]]") + "]";
    }

    public static short GetDatabaseId(SqlLeegooBuilderProvider provider)
    {
        // DB_ID returns int, which is converted to short.
        return Convert.ToInt16(provider.ExecuteScalar(CommandType.Text, "select DB_ID()") ?? (short)0);
    }
    /// <summary>
    /// Written unquoted; LoadMasterDatabaseId parses it back with short.Parse.
    /// </summary>
    public static void SaveMasterDatabaseId(SqlLeegooBuilderProvider provider, short masterDatabaseId)
    {
        provider.ExecuteNonQuery(CommandType.Text, $"UPDATE SYS_LOG SET DATA_2={masterDatabaseId} WHERE EVENT='TravelMode' and DATA_1='MasterDatabaseId'; IF @@ROWCOUNT = 0 INSERT INTO SYS_LOG (SYS_LOG_ID, EVENT, DATA_1, DATA_2) VALUES (NEWID(), 'TravelMode', 'MasterDatabaseId', {masterDatabaseId})");
    }

    /// <summary>
    /// A null provider or an empty value gives null; non-numeric text makes short.Parse throw.
    /// </summary>
    public static short? LoadMasterDatabaseId(SqlLeegooBuilderProvider provider)
    {
        string databaseName = (provider != null) ?
                                 (string)provider.ExecuteScalar(CommandType.Text, @"select DATA_2 from SYS_LOG where EVENT = 'TravelMode' and DATA_1 = 'MasterDatabaseId'") :
                                 String.Empty;
        return String.IsNullOrEmpty(databaseName) ? null : short.Parse(databaseName);
    }

    public static string GetDatabaseName(SqlLeegooBuilderProvider provider)
    {
        return (string)provider.ExecuteScalar(CommandType.Text, @"select DB_NAME()");
    }
    public static string GetDatabaseHostName(SqlLeegooBuilderProvider provider)
    {
        // Taken from the connection string, not from the server, so it holds whatever Data Source
        // says, including any instance name or port.
        SqlConnectionStringBuilder connectionStringBuilder = new SqlConnectionStringBuilder(provider.ConnectionString);
        return connectionStringBuilder.DataSource;
    }

    public static void SaveMasterDatabaseHostName(SqlLeegooBuilderProvider provider, string masterDatabaseHostName)
    {
        // Quotes are doubled for the literal; a null name interpolates as an empty string.
        string escapedHostName = masterDatabaseHostName?.Replace("'", "''");
        provider.ExecuteNonQuery(CommandType.Text, $"UPDATE SYS_LOG SET DATA_2='{escapedHostName}' WHERE EVENT='TravelMode' and DATA_1='MasterDatabaseHostName'; IF @@ROWCOUNT = 0 INSERT INTO SYS_LOG (SYS_LOG_ID, EVENT, DATA_1, DATA_2) VALUES (NEWID(), 'TravelMode', 'MasterDatabaseHostName', '{escapedHostName}')");
    }
    public static string LoadMasterDatabaseHostName(SqlLeegooBuilderProvider provider)
    {
        // "n/a" stands in for a null provider; otherwise the stored text, or whatever
        // ExecuteScalar gives when no row exists, is returned.
        if (provider == null)
            return "n/a";
        return (string)provider.ExecuteScalar(CommandType.Text, @"select DATA_2 from SYS_LOG where EVENT = 'TravelMode' and DATA_1 = 'MasterDatabaseHostName'");
    }
        public static void SaveTravelModeRevisionLevel(SqlLeegooBuilderProvider provider, int revisionLevel)
    {
        // Stored as a quoted string under 'MasterDatabaseRevisionLevel';
        // LoadTravelModeRevisionLevel reads it back.
        provider.ExecuteNonQuery(CommandType.Text, $"UPDATE SYS_LOG SET DATA_2='{revisionLevel}' WHERE EVENT='TravelMode' and DATA_1='MasterDatabaseRevisionLevel'; IF @@ROWCOUNT = 0 INSERT INTO SYS_LOG (SYS_LOG_ID, EVENT, DATA_1, DATA_2) VALUES (NEWID(), 'TravelMode', 'MasterDatabaseRevisionLevel', '{revisionLevel}')");
    }
    
    public static int LoadTravelModeRevisionLevelFromSysSettings(SqlLeegooBuilderProvider provider)
    {
        if (provider == null)
            return 0;
        // The value is converted to short and then widened to int, so a value outside the short
        // range throws.
        return Convert.ToInt16(provider.ExecuteScalar(CommandType.Text,
            @"select VALUE from SYS_SETTINGS where PARAMETER='TRAVELMODEREVISIONLEVEL'"));
    }

        public static int LoadTravelModeRevisionLevel(SqlLeegooBuilderProvider provider)
    {
        if (provider == null)
            return 0;
        // Reads what SaveTravelModeRevisionLevel stored, again going through Convert.ToInt16.
        return Convert.ToInt16(provider.ExecuteScalar(CommandType.Text,
            @"select DATA_2 from SYS_LOG where EVENT = 'TravelMode' and DATA_1 = 'MasterDatabaseRevisionLevel'"));
    }

    /// <summary>
    /// Builds plaintext lines in a fixed order: two joined GUIDs, the authentication mode as an
    /// int, the user ID, then the password. It then appends random GUID lines and re-encrypts until
    /// the Base64 text reaches 666 characters. The loop always adds at least one GUID.
    /// DecryptCredentials depends on this line order.
    /// </summary>
    public static void SaveCryptedCredentials(SqlLeegooBuilderProvider provider)
    {
        SqlConnectionStringBuilder connectionStringBuilder = new SqlConnectionStringBuilder(provider.ConnectionString);
        StringBuilder credentials = new StringBuilder();
        credentials.AppendLine($"{Guid.NewGuid()}{Guid.NewGuid()}");
        SqlServerAuthenticationMode authentication = connectionStringBuilder.IntegratedSecurity ? 
                            SqlServerAuthenticationMode.WindowsAuthentication : SqlServerAuthenticationMode.SqlServerAuthentication;
        credentials.AppendLine((((int)authentication).ToString()));
        credentials.AppendLine(connectionStringBuilder.UserID);
        credentials.AppendLine(connectionStringBuilder.Password);
        //pad credentials to 666 for additional security
        string credentialText = String.Empty;
        while (credentialText.Length < 666)
        {
            credentials.AppendLine(Guid.NewGuid().ToString());
            credentialText = Cryptor.Cryptor.Encrypt(credentials.ToString(), _password, _salt).EncodeBase64();
        }
        // Base64 text contains no single quotes, so it is embedded without escaping.
        provider.ExecuteNonQuery(CommandType.Text, $"UPDATE SYS_LOG SET DATA_2='{credentialText}' WHERE EVENT='TravelMode' and DATA_1='MasterDatabaseCredentials'; IF @@ROWCOUNT = 0 INSERT INTO SYS_LOG (SYS_LOG_ID, EVENT, DATA_1, DATA_2) VALUES (NEWID(), 'TravelMode', 'MasterDatabaseCredentials', '{credentialText}')");
    }

    /// <summary>
    /// Reads the stored Base64 value and hands it to DecryptCredentials; it only works on text
    /// written by SaveCryptedCredentials with the same _password and _salt.
    /// </summary>
    public static void LoadCryptedCredentials(SqlLeegooBuilderProvider provider, out SqlServerAuthenticationMode authentication, out string userName, out string password)
    {
        string cryptedCredentials = (string) provider.ExecuteScalar(CommandType.Text, 
                @"select DATA_2 from SYS_LOG where EVENT='TravelMode' and DATA_1='MasterDatabaseCredentials'");
        DecryptCredentials(cryptedCredentials, out authentication, out userName, out password);
    }

    private static void DecryptCredentials(String cryptedCredentials, out SqlServerAuthenticationMode authentication, out string userName, out string password)
    {
        string credentials = Cryptor.Cryptor.Decrypt(cryptedCredentials.DecodeBase64(), _password, _salt);
        // RemoveEmptyEntries drops blank lines, so with Windows authentication the empty user and
        // password lines vanish and indexes 2 and 3 hold padding GUIDs. That is why they are read
        // only for SQL Server authentication; Windows authentication yields empty strings.
        var splittedCredentials = credentials.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        authentication = (SqlServerAuthenticationMode)splittedCredentials[1].ToInt32();
        userName = (authentication == SqlServerAuthenticationMode.SqlServerAuthentication) ? splittedCredentials[2] : String.Empty;
        password = (authentication == SqlServerAuthenticationMode.SqlServerAuthentication) ? splittedCredentials[3] : String.Empty;
    }

    public static void SaveMasterDatabaseName(SqlLeegooBuilderProvider provider, string masterDatabaseName)
    {
        // Quotes are doubled for the literal; a null name is stored as an empty string.
        string escapedDatabaseName = masterDatabaseName?.Replace("'", "''");
        provider.ExecuteNonQuery(CommandType.Text, $"UPDATE SYS_LOG SET DATA_2='{escapedDatabaseName}' WHERE EVENT='TravelMode' and DATA_1='MasterDatabaseName'; IF @@ROWCOUNT = 0 INSERT INTO SYS_LOG (SYS_LOG_ID, EVENT, DATA_1, DATA_2) VALUES (NEWID(), 'TravelMode', 'MasterDatabaseName', '{escapedDatabaseName}')");
    }
    public static string LoadMasterDatabaseName(SqlLeegooBuilderProvider provider)
    {
        // "n/a" for a null provider, matching LoadMasterDatabaseHostName.
        if (provider == null)
            return "n/a";
        return (string)provider.ExecuteScalar(CommandType.Text, @"select DATA_2 from SYS_LOG where EVENT = 'TravelMode' and DATA_1 = 'MasterDatabaseName'");
    }

    public static int? GetDatabaseLastRestoreHistoryId(SqlLeegooBuilderProvider provider)
    {
        // Latest restore of the current database, taken as the highest restore_history_id in
        // msdb's restorehistory; no row gives null, which becomes -1.
        return (int)(provider.ExecuteScalar(CommandType.Text,
                 @"select top 1 restore_history_id from msdb.dbo.restorehistory where destination_database_name =DB_NAME() order by restore_history_id desc") ?? -1);
    }

    public static void SaveMasterDatabaseLastRestoreHistoryId(SqlLeegooBuilderProvider provider, int masterDatabaseLastRestoreHistoryId)
    {
        // Written unquoted; LoadMasterDatabaseLastRestoreHistoryId converts it back with
        // Convert.ToInt32.
        provider.ExecuteNonQuery(CommandType.Text, $"UPDATE SYS_LOG SET DATA_2={masterDatabaseLastRestoreHistoryId} WHERE EVENT='TravelMode' and DATA_1='MasterDatabaseLastRestoreHistoryId'; IF @@ROWCOUNT = 0 INSERT INTO SYS_LOG (SYS_LOG_ID, EVENT, DATA_1, DATA_2) VALUES (NEWID(), 'TravelMode', 'MasterDatabaseLastRestoreHistoryId', {masterDatabaseLastRestoreHistoryId})");
    }

    public static int? LoadMasterDatabaseLastRestoreHistoryId(SqlLeegooBuilderProvider provider)
    {
        // -1 covers both a null provider and an empty value, the same value
        // GetDatabaseLastRestoreHistoryId uses when no restore exists.
        if (provider == null)
            return -1;
        string id = (string)provider.ExecuteScalar(CommandType.Text, @"select DATA_2 from SYS_LOG where EVENT = 'TravelMode' and DATA_1 = 'MasterDatabaseLastRestoreHistoryId'");
        return (!String.IsNullOrEmpty(id)) ? Convert.ToInt32(id) : -1;
    }

    public static DateTime? GetDatabaseLastRestoreHistoryDate(SqlLeegooBuilderProvider provider)
    {
        // restore_date of the same latest record GetDatabaseLastRestoreHistoryId picks; no restore
        // gives null.
        return (DateTime?)provider.ExecuteScalar(CommandType.Text,
                 @"select restore_date from msdb.dbo.restorehistory where restore_history_id = (select top 1 restore_history_id from msdb.dbo.restorehistory where destination_database_name =DB_NAME() order by restore_history_id desc)");
    }

    public static void SaveMasterDatabaseLastRestoreHistoryDate(SqlLeegooBuilderProvider provider, DateTime masterDatabaseLastRestoreHistoryDate)
    {
        // Stored unquoted as 17 digits; the format specifier in the INSERT produces the same text
        // as ToString in the UPDATE.
        provider.ExecuteNonQuery(CommandType.Text, $"UPDATE SYS_LOG SET DATA_2={masterDatabaseLastRestoreHistoryDate.ToString("yyyyMMddHHmmssfff")} WHERE EVENT='TravelMode' and DATA_1='MasterDatabaseLastRestoreHistoryDate'; IF @@ROWCOUNT = 0 INSERT INTO SYS_LOG (SYS_LOG_ID, EVENT, DATA_1, DATA_2) VALUES (NEWID(), 'TravelMode', 'MasterDatabaseLastRestoreHistoryDate', {masterDatabaseLastRestoreHistoryDate:yyyyMMddHHmmssfff})");
    }

    /// <summary>
    /// Unlike GetLastSynchronisationTimestamp this has no catch, so a malformed stored value throws
    /// FormatException instead of returning null.
    /// </summary>
    public static DateTime? LoadMasterDatabaseLastRestoreHistoryDate(SqlLeegooBuilderProvider provider)
    {
        string date = (provider != null) ? (string)provider.ExecuteScalar(CommandType.Text, @"select DATA_2 from SYS_LOG where EVENT = 'TravelMode' and DATA_1 = 'MasterDatabaseLastRestoreHistoryDate'") : String.Empty;
        if (String.IsNullOrEmpty(date))
            return null;
        return DateTime.ParseExact(date, "yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
    }

    public static string GetDatabaseLastRestoreHistoryUserName(SqlLeegooBuilderProvider provider)
    {
        // user_name from the same latest restore record the other restore history getters use.
        return (string)provider.ExecuteScalar(CommandType.Text,
                 @"select user_name from msdb.dbo.restorehistory where restore_history_id = (select top 1 restore_history_id from msdb.dbo.restorehistory where destination_database_name =DB_NAME() order by restore_history_id desc)");
    }

    public static void SaveMasterDatabaseLastRestoreHistoryUserName(SqlLeegooBuilderProvider provider, string masterDatabaseLastRestoreHistoryUserName)
    {
        // Quotes are doubled for the literal; a null name is stored as an empty string.
        string escapedUserName = masterDatabaseLastRestoreHistoryUserName?.Replace("'", "''");
        provider.ExecuteNonQuery(CommandType.Text, $"UPDATE SYS_LOG SET DATA_2='{escapedUserName}' WHERE EVENT='TravelMode' and DATA_1='MasterDatabaseLastRestoreHistoryUserName'; IF @@ROWCOUNT = 0 INSERT INTO SYS_LOG (SYS_LOG_ID, EVENT, DATA_1, DATA_2) VALUES (NEWID(), 'TravelMode', 'MasterDatabaseLastRestoreHistoryUserName', '{escapedUserName}')");
    }

    public static string LoadMasterDatabaseLastRestoreHistoryUserName(SqlLeegooBuilderProvider provider)
    {
        // Returns an empty string for a null provider, unlike the "n/a" of the host and database
        // name loaders.
        if (provider == null)
            return String.Empty;
        return (string)provider.ExecuteScalar(CommandType.Text, @"select DATA_2 from SYS_LOG where EVENT = 'TravelMode' and DATA_1 = 'MasterDatabaseLastRestoreHistoryUserName'");
    }
}
