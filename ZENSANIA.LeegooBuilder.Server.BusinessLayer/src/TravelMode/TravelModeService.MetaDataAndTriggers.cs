/*
 * Supports the travel-mode service with SQL Server helpers: it reads server properties and
 * loaded-assembly details into metadata objects, lists common SQL scripts, compares client and
 * server table structures, switches the active connection, and adds or removes per-table change
 * tracking and triggers. Structure comparison runs from CompareDataStructures through
 * CalculateTableHashCode to GetTableStructureDescription, so any edit to the description text
 * alters the resulting hashes. Trigger and tracking statements run on ProviderToMasterDb, with
 * names passed through EscapeSqlIdentifier or EscapeSqlLiteral before being spliced into SQL text.
 * Whether the database has change tracking is cached in _isChangeTrackingEnabled after its first
 * query.
 */
using System.Data;
using System.IO.Compression;
using System.Management;
using System.Text;
using Microsoft.Data.SqlClient;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using Syncfusion.XlsIO;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode;

public partial class TravelModeService : ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck.ServiceBase, ITravelModeService
{
    #region Methods

    #region private

    /// <summary>
    /// Fills serverInfo from a single row of SERVERPROPERTY values; the reader is read by position,
    /// so the select list order and the GetString indexes below must stay in step.
    /// </summary>
    private void ReadSqlServerMetaData(SqlLeegooBuilderProvider provider, SqlServerInformation serverInfo)
    {
        // With no provider, serverInfo is left untouched rather than set to "n/a".
        if (provider == null)
        {
            return;
        }

        var query = $@"select serverproperty('MachineName') MachineName
, serverproperty('ServerName') ServerInstanceName
, replace(cast(serverproperty('Edition')as varchar),'Edition','') EditionInstalled
,serverproperty('productVersion') ProductBuildLevel
,CASE
WHEN CONVERT(VARCHAR(128), SERVERPROPERTY ('productversion')) like '8%' THEN 'SQL2000'
WHEN CONVERT(VARCHAR(128), SERVERPROPERTY ('productversion')) like '9%' THEN 'SQL2005'
WHEN CONVERT(VARCHAR(128), SERVERPROPERTY ('productversion')) like '10.0%' THEN 'SQL2008'
WHEN CONVERT(VARCHAR(128), SERVERPROPERTY ('productversion')) like '10.5%' THEN 'SQL2008 R2'
WHEN CONVERT(VARCHAR(128), SERVERPROPERTY ('productversion')) like '11%' THEN 'SQL2012'
WHEN CONVERT(VARCHAR(128), SERVERPROPERTY ('productversion')) like '12%' THEN 'SQL2014'
WHEN CONVERT(VARCHAR(128), SERVERPROPERTY ('productversion')) like '13%' THEN 'SQL2016'
WHEN CONVERT(VARCHAR(128), SERVERPROPERTY ('productversion')) like '14%' THEN 'SQL2017'
ELSE 'unknown'
END AS MajorVersion
,serverproperty('productLevel') SPLevel
,CASE serverproperty('EngineEdition')
WHEN 1 THEN 'Personal or Desktop Engine'
WHEN 2 THEN 'Standard'
WHEN 3 THEN 'Enterprise'
WHEN 4 THEN 'Express'
WHEN 5 THEN 'SQL Database'
WHEN 6 THEN 'SQL Data Warehouse'
WHEN 8 THEN 'Managed Instance'	
ELSE 'unknown'
END AS EngineEdition
,serverproperty('ComputerNamePhysicalNetBIOS') AS [Current Node Name]
,serverproperty('Collation') Collation_Type
,CASE serverproperty('IsClustered') 
WHEN 0 THEN 'False'
WHEN 1 THEN 'True'	
END AS IsClustered
,CASE SERVERPROPERTY('IsIntegratedSecurityOnly') 
WHEN 0 THEN 'SQL Server and Windows Authentication mode'
WHEN 1 THEN 'Windows Authentication mode'
ELSE 'unknown'
END AS AuthenticationMode
,convert(varchar,getdate(),126) QueryDate";

        using (var dataReader = provider.ExecuteReader(CommandType.Text, query))
        {
            // A null reader or an empty result falls through to the "n/a" branch, so every field
            // is always assigned once a provider is given.
            if (dataReader != null && dataReader.Read())
            {
                serverInfo.MachineName = dataReader.GetString(0);
                serverInfo.ServerInstanceName = dataReader.GetString(1);
                serverInfo.EditionInstalled = dataReader.GetString(2);
                serverInfo.ProductBuildLevel = dataReader.GetString(3);
                serverInfo.MajorVersion = dataReader.GetString(4);
                // Column 5 is the SPLevel alias from the query, stored as ServicePack.
                serverInfo.ServicePack = dataReader.GetString(5);
                serverInfo.EngineEdition = dataReader.GetString(6);
                serverInfo.CurrentNodeName = dataReader.GetString(7);
                serverInfo.CollationType = dataReader.GetString(8);
                serverInfo.IsClustered = dataReader.GetString(9);
                serverInfo.AuthenticationMode = dataReader.GetString(10);
                serverInfo.QueryDate = dataReader.GetString(11);
            }
            else
            {
                var na = "n/a";
                serverInfo.MachineName = na;
                serverInfo.ServerInstanceName = na;
                serverInfo.EditionInstalled = na;
                serverInfo.ProductBuildLevel = na;
                serverInfo.MajorVersion = na;
                serverInfo.ServicePack = na;
                serverInfo.EngineEdition = na;
                serverInfo.CurrentNodeName = na;
                serverInfo.CollationType = na;
                serverInfo.IsClustered = na;
                serverInfo.AuthenticationMode = na;
                serverInfo.QueryDate = na;
            }
        }
    }

    private void GetBinariesInfos(BinaryInformation binaryInformation)
    {
        var moduleInfoReader = new ModuleInfoReader();
        // Skips dynamic assemblies and any assembly whose single exported type is named
        // "ScriptFile"; Count() != 1 is checked first, so First() only runs when exactly one
        // exported type exists.
        var assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(item => !item.IsDynamic && (item.ExportedTypes.Count() != 1 || item.ExportedTypes.First().Name != "ScriptFile")).ToList();

        foreach (var assembly in assemblies)
        {
            var moduleInfo = moduleInfoReader.ReadClientModuleInfos(assembly);

            // Classification goes only by the manifest module file name prefix; any other
            // assembly, including framework ones, is tagged as a customer module.
            if (assembly.ManifestModule.Name.StartsWith("ZENSANIA."))
            {
                moduleInfo.ModuleType = ModuleType.ZensaniaApplicationModule;
            }
            else
            {
                moduleInfo.ModuleType = ModuleType.CustomerModule;
            }

            binaryInformation.ModuleInfos.Add(moduleInfo);
        }
    }

    /// <summary>
    /// Adds the full path of every .sql file directly inside the Common subfolder of the configured
    /// SQL directory; subfolders are not searched, and a missing setting or folder adds nothing.
    /// </summary>
    private void GetCommonSqlScripts(Metadata binaryInformation)
    {
        var scriptFilePath = StaticData.AppSettings.SqlFilesDirectoryPath;
        if (String.IsNullOrEmpty(scriptFilePath))
        {
            return;
        }

        // A setting of X becomes X\Common, so the setting is expected without a trailing
        // backslash.
        scriptFilePath = scriptFilePath + "\\Common";
        if (Directory.Exists(scriptFilePath))
        {
            var files = Directory.EnumerateFiles(scriptFilePath, "*.sql");

            files.ForEach(item => { binaryInformation.CommonSqlFiles.Add(item); });
        }
    }

    private string GetTempFolderName()
    {
        // The GUID makes each call's folder distinct even for the same user.
        var folderName = $"TravelModeFolder_{_lbUsersService.GetCurrentLBUser().LoginName}_{Guid.NewGuid()}";
        folderName = Path.GetInvalidFileNameChars().Aggregate(folderName, (current, c) => current.Replace(c.ToString(), string.Empty));
        var folderPath = Path.Combine(SpecialFolderHelper.TempFolder, folderName);
        // The folder is created before its path is returned, so callers can write into it at once.
        Directory.CreateDirectory(folderPath);
        return folderPath;
    }

    /// <summary>
    /// Returns the server tables that the client lacks, matched by name ignoring case, or whose
    /// structure hash differs; tables that exist only on the client are not reported, and with
    /// duplicate client names only the first match is compared.
    /// </summary>
    private List<SqlTable> CompareDataStructures(DataStructureInfo clientDataStructure, DataStructureInfo serverDataStructure)
    {
        var list = new List<SqlTable>();

        foreach (var serverSqlTable in serverDataStructure.Tables)
        {
            var serverSqlHashCode = CalculateTableHashCode(serverSqlTable); // Calc hashCode

            var referencedSql = clientDataStructure.Tables.FirstOrDefault(item =>
                item.Name.Equals(serverSqlTable.Name, StringComparison.InvariantCultureIgnoreCase));

            if (referencedSql == null)
            {
                list.Add(serverSqlTable);
            }
            else
            {
                var clientSqlHashCode = CalculateTableHashCode(referencedSql); // Calc hashCode
                if (serverSqlHashCode != clientSqlHashCode)
                {
                    list.Add(serverSqlTable);
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Builds a line-by-line text fingerprint of a table for hashing; the order of columns, keys,
    /// indexes and foreign keys is part of the text, so the same items in another order yield a
    /// different hash.
    /// </summary>
    private string GetTableStructureDescription(SqlTable table)
    {
        if (table == null)
        {
            return String.Empty;
        }

        var sb = new StringBuilder();
        sb.AppendLine($"TableName: {table.Name}");
        sb.AppendLine($"Ignore: {table.Ignore}");

        // COLUMNS
        table.Columns.ForEach(item =>
        {
            sb.AppendLine($"Column (Name|DataType|Default|IsNullable|CharacterMaximumLength): {item.Name}|{item.DataType}|{item.Default}|{item.IsNullable}|{item.CharacterMaximumLength}");
        });

        // PKS
        table.PrimaryKeys.ForEach(item =>
        {
            sb.AppendLine($"PK (Name|DataType|Default|IsNullable|CharacterMaximumLength): {item.Name}|{item.DataType}|{item.Default}|{item.IsNullable}|{item.CharacterMaximumLength}");
        });

        // INDEXES
        table.Indexes.ForEach(item =>
        {
            // Keys accumulate as "(Key (Name|IsDescending): A|False|B|True|" for an index on A
            // ascending and B descending; index names themselves are not part of the fingerprint.
            var keys = $"(Key (Name|IsDescending): ";
            item.Keys.ForEach(key =>
            {
                keys = $"{keys}{key.Name}|{key.IsDescending}|";
            });
            sb.AppendLine($"Index (IndexType|IsUnique|Keys): {item.IndexType}|{item.IsUnique}|{keys}");
        });

        // FKS
        table.ForeignKeys.ForEach(item =>
        {
            // Enum.GetName writes the delete action by name, so the text depends on the enum
            // member names, not their numeric values.
            sb.AppendLine($"FK (Name|Table|Column|ReferencedTable|ReferencedColumn|DeleteReferentialAction): {item.Name}|{item.Table.Name}|{item.Column.Name}|{item.ReferencedTable.Name}|{item.ReferencedColumn.Name}|{Enum.GetName(typeof(DeleteReferentialAction), item.DeleteReferentialAction)}");
        });

        return sb.ToString();
    }

    /// <summary>
    /// Returns the MD5 of the UTF-8 description as 32 lower-case hex digits; it is only compared
    /// for equality, and a null table hashes the empty string.
    /// </summary>
    private string CalculateTableHashCode(SqlTable table)
    {
        var descripton = GetTableStructureDescription(table);

        using var md5 = System.Security.Cryptography.MD5.Create();
        var data = md5.ComputeHash(Encoding.UTF8.GetBytes(descripton));
        return BitConverter.ToString(data).Replace("-", "").ToLower();
    }

    /// <summary>
    /// Copies depth first, creating each subdirectory under target before recursing; existing
    /// target files with the same name are overwritten by WriteAllBytes.
    /// </summary>
    private void CopyFilesRecursively(DirectoryInfo source, DirectoryInfo target)
    {
        foreach (var dir in source.GetDirectories())
        {
            CopyFilesRecursively(dir, target.CreateSubdirectory(dir.Name));
        }

        foreach (var file in source.GetFiles())
        {
            byte[] fileBytes = FileHelper.ReadAllBytes(file.FullName);
            File.WriteAllBytes(Path.Combine(target.FullName, file.Name), fileBytes);
        }
    }

    /// <summary>
    /// Starts from the current provider connection string, so settings other than server, database
    /// and credentials carry over to the new connection.
    /// </summary>
    private void SwitchDatabase(SqlCredentials credentials)
    {
        // change connection strings
        var connectionsStringBuilder = new SqlConnectionStringBuilder(DataRepository.Provider.ConnectionString);

        connectionsStringBuilder.InitialCatalog = credentials.DatabaseName;
        connectionsStringBuilder.DataSource = credentials.ServerName;
        // With Windows authentication the user name and password already in the old string are
        // left as they were.
        connectionsStringBuilder.IntegratedSecurity = credentials.SqlServerAuthenticationMode == SqlServerAuthenticationMode.WindowsAuthentication;
        if (!connectionsStringBuilder.IntegratedSecurity)
        {
            connectionsStringBuilder.UserID = credentials.UserName;
            connectionsStringBuilder.Password = credentials.Password;
        }

        // Both the repository provider and StaticData get the same string so later connections
        // from either point to the new database.
        DataRepository.Provider.ConnectionString = connectionsStringBuilder.ConnectionString;
        StaticData.ConnectionString = connectionsStringBuilder.ConnectionString;

        // Runs only after the connection strings change, so the favorites cache and client status
        // bar are refreshed against the new database.
        _favoritesService.ClearFavoritesCache();
        _clientCommunicationService.UpdateDatabaseAndServerInStatusBar();
    }

    /// <summary>
    /// For table Article and an update trigger this gives Trigger_TravelMode_Article_Update;
    /// CreateTrigger and MakeTableNotTravelmodeRelevant both rely on this naming to find the same
    /// triggers.
    /// </summary>
    private string GetTriggerName(TravelModeTriggers trigger, string tableName)
    {
        switch (trigger)
        {
            case TravelModeTriggers.InsertTrigger:
                return "Trigger_TravelMode_" + tableName + "_Insert";
            case TravelModeTriggers.UpdateTrigger:
                return "Trigger_TravelMode_" + tableName + "_Update";
            case TravelModeTriggers.DeleteTrigger:
                return "Trigger_TravelMode_" + tableName + "_Delete";
            default:
                throw new NotSupportedException($"Unknown TravelModeTrigger {trigger}");
        }
    }

    /// <summary>
    /// Turns off table change tracking, then drops the insert, update and delete triggers in that
    /// order, skipping the rest once a drop returns false; since DropTrigger returns true unless it
    /// throws, failures show up as exceptions.
    /// </summary>
    private bool MakeTableNotTravelmodeRelevant(string tableName)
    {
        DeActivateChangeTracking(tableName);
        var ok = DropTrigger(GetTriggerName(TravelModeTriggers.InsertTrigger, tableName));

        if (ok)
        {
            ok = DropTrigger(GetTriggerName(TravelModeTriggers.UpdateTrigger, tableName));
        }

        if (ok)
        {
            ok = DropTrigger(GetTriggerName(TravelModeTriggers.DeleteTrigger, tableName));
        }

        return ok;
    }

    /// <summary>
    /// Returns early if a trigger with that name already exists, so repeated calls do not try to
    /// create it twice.
    /// </summary>
    private bool CreateTrigger(TravelModeTriggers trigger, int tableId, string tableName)
    {
        var triggerName = GetTriggerName(trigger, tableName);
        if (TriggerExists(triggerName))
        {
            return true;
        }

        var when = string.Empty;
        var action = string.Empty;
        var inserted = string.Empty;

        // Action codes 0, 1 and 2 mark insert, update and delete rows in REPL_CHANGES; delete
        // triggers read the deleted pseudo-table because the removed rows exist only there.
        switch (trigger)
        {
            case TravelModeTriggers.InsertTrigger:
                when = "AFTER INSERT";
                action = "0";
                inserted = "inserted";
                break;
            case TravelModeTriggers.UpdateTrigger:
                when = "FOR UPDATE";
                action = "1";
                inserted = "inserted";
                break;
            case TravelModeTriggers.DeleteTrigger:
                when = "FOR DELETE";
                action = "2";
                inserted = "deleted";
                break;
            default:
                throw new NotSupportedException($"Unknown TravelModeTrigger: {trigger}");
        }

        // Each affected row with a non-null <table>_ID writes one REPL_CHANGES row; with tableId
        // 42, deleting two rows adds (42, id, 2) twice. NOT FOR REPLICATION keeps the trigger from
        // firing for replication agent changes.
        var query = $"CREATE TRIGGER [{EscapeSqlIdentifier(triggerName)}]" + Environment.NewLine +
                    $"  ON [{EscapeSqlIdentifier(tableName)}]" + Environment.NewLine +
                    $"  {when}" + Environment.NewLine +
                    "  NOT FOR REPLICATION" + Environment.NewLine +
                    "AS" + Environment.NewLine +
                    "Declare @TableID as int;" + Environment.NewLine +
                    "Declare @Action as int;" + Environment.NewLine +
                    $"Set @TableID = {tableId};" + Environment.NewLine +
                    $"Set @Action = {action};" + Environment.NewLine +
                    "BEGIN" + Environment.NewLine +
                    "  SET NOCOUNT ON;" + Environment.NewLine +
                    "  INSERT INTO REPL_CHANGES" + Environment.NewLine +
                    "    (TABLEID, ROWID, ACTION)" + Environment.NewLine +
                    $"    (select @TableID, [{EscapeSqlIdentifier(tableName)}_ID], @Action from {inserted} (nolock) where not [{EscapeSqlIdentifier(tableName)}_ID] is null)" + Environment.NewLine +
                    "END";

        ProviderToMasterDb.ExecuteNonQuery(CommandType.Text, query);
        return true;
    }

    private bool DropTrigger(string triggerName)
    {
        var query = $"DROP TRIGGER [{EscapeSqlIdentifier(triggerName)}]";
        ProviderToMasterDb.ExecuteNonQuery(CommandType.Text, query);
        return true;
    }

    /// <summary>
    /// Matches by name across sys.triggers and treats exactly one match as existing.
    /// </summary>
    private bool TriggerExists(string triggerName)
    {
        var query = $"select count(*) from sys.triggers where name='{EscapeSqlLiteral(triggerName)}'";
        var value = (int)ProviderToMasterDb.ExecuteScalar(CommandType.Text, query);

        return value == 1;
    }

    /// <summary>
    /// True only when the first primary key column returned is named &lt;table&gt;_ID, ignoring
    /// case, and typed uniqueidentifier; the triggers read that same column as the row id. Table
    /// Order with ORDER_ID uniqueidentifier passes, an int key fails.
    /// </summary>
    private bool PrimaryKeyIsCorrect(string tableName)
    {
        var query = $@"SELECT c.name AS column_name, i.name AS index_name, c.is_identity FROM sys.indexes i
inner join sys.index_columns ic  ON i.object_id = ic.object_id AND i.index_id = ic.index_id
inner join sys.columns c ON ic.object_id = c.object_id AND c.column_id = ic.column_id
WHERE i.is_primary_key = 1 and i.object_ID = OBJECT_ID('dbo.{EscapeSqlLiteral(tableName)}');";
        // ExecuteScalar takes the first column of the first row, so this is the key column name,
        // and for a composite key only one of its columns.
        var primaryKeyName = (string)ProviderToMasterDb.ExecuteScalar(CommandType.Text, query);

        query = $@"SELECT t.name AS type_name FROM sys.columns AS c
JOIN sys.types AS t ON c.user_type_id = t.user_type_id
WHERE c.object_id = OBJECT_ID('dbo.{EscapeSqlLiteral(tableName)}') and c.name = '{EscapeSqlLiteral(primaryKeyName)}'";
        var typeName = (string)ProviderToMasterDb.ExecuteScalar(CommandType.Text, query);

        var pk = tableName + "_ID";
        // A table without a primary key gives a null name, which makes the result false.
        return primaryKeyName != null && typeName != null &&
               primaryKeyName.Equals(pk, StringComparison.InvariantCultureIgnoreCase) &&
               typeName.ToLower().Equals("uniqueidentifier");
    }

    /// <summary>
    /// EnsureDatabaseChangeTrackingEnabled runs first because SQL Server refuses table-level change
    /// tracking while the database has it off; TRACK_COLUMNS_UPDATED records which columns each
    /// update touched.
    /// </summary>
    private int ActivateChangeTracking(string tableName)
    {
        EnsureDatabaseChangeTrackingEnabled();

        var query = "ALTER TABLE [dbo].[" + EscapeSqlIdentifier(tableName) +
                    "] ENABLE CHANGE_TRACKING WITH(TRACK_COLUMNS_UPDATED = ON)";
        ProviderToMasterDb.ExecuteNonQuery(CommandType.Text, query);

        return GetTableId(tableName);
    }

    private void DeActivateChangeTracking(string tableName)
    {
        var query = "ALTER TABLE [dbo].[" + EscapeSqlIdentifier(tableName) + "] DISABLE CHANGE_TRACKING";
        ProviderToMasterDb.ExecuteNonQuery(CommandType.Text, query);
    }

    /// <summary>
    /// Only tables in the dbo schema are looked up, matching the schema used by the ALTER TABLE
    /// statements.
    /// </summary>
    private bool IsChangeTrackingEnabled(string tableName)
    {
        var query = "SELECT count(0) from sys.change_tracking_tables where object_id = OBJECT_ID('dbo." + EscapeSqlLiteral(tableName) +
                    "')";
        var value = (int)ProviderToMasterDb.ExecuteScalar(CommandType.Text, query);

        return value == 1;
    }

    private bool IsChangeTrackingEnabledOnDatabase()
    {
        // The first call queries sys.change_tracking_databases for the current database; later
        // calls return the cached result without querying again.
        if (_isChangeTrackingEnabled == null)
        {
            var query = "SELECT count(*) FROM sys.change_tracking_databases WHERE database_id=DB_ID('" +
                        EscapeSqlLiteral(GetDatabaseName(ProviderToMasterDb)) + "')";

            _isChangeTrackingEnabled = ((int)ProviderToMasterDb.ExecuteScalar(CommandType.Text, query)) == 1;
        }

        return _isChangeTrackingEnabled.Value;
    }

    /// <summary>
    /// Returns the Initial Catalog of the provider's current database connection, which is empty
    /// when the string names none.
    /// </summary>
    private string GetDatabaseName(SqlLeegooBuilderProvider provider)
    {
        var providerSqlCon = new SqlConnectionStringBuilder(provider.CurrentDatabase.ConnectionString);
        return providerSqlCon.InitialCatalog;
    }

    /// <summary>
    /// Doubles single quotes for use inside a SQL string literal, so it's becomes it''s; null stays
    /// null and interpolates as an empty string.
    /// </summary>
    private static string EscapeSqlLiteral(string value)
    {
        return value?.Replace("'", "''");
    }

    /// <summary>
    /// Doubles closing brackets so a name stays inside [ ] delimiters, turning a]b into a]]b.
    /// </summary>
    private static string EscapeSqlIdentifier(string value)
    {
        return value?.Replace("]", "]]");
    }

    #endregion

    #endregion
}
