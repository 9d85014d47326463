/*
 * Copies change-tracked table rows from the master database into the local trip database. A table
 * is copied either in full, in id-ordered batches when it is large, or as the rows inserted,
 * updated and deleted between two change tracking versions. The code also finds and tests local
 * SQL Server instances, lists user tables with their change tracking state, and turns tracking on
 * or off per table. It checks and partly repairs the tracking setup and switches to an existing
 * trip database. Most methods first call ConnectToMasterDb and then read through
 * ProviderToMasterDb, and every step is logged through the shared TravelModeLogger singleton.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.TravelMode;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.TravelMode;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Compression;
using System.Linq;
using System.Management;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode
{
    /// <summary>
    /// TravelMode service
    /// </summary>
    public partial class TravelModeService : ServiceBase, ITravelModeService
    {
        /// <summary>
        /// Brings one table of the trip database up to date and returns how many rows were
        /// inserted, updated and deleted. A full copy is made when the local version is 0 or older
        /// than the master's minimal change tracking version. Otherwise only the changes between
        /// localChangeTrackingVersion and maxChangeTrackingVersion are fetched and applied, in the
        /// order insert, update, delete. availableMemoryInKiBPerThread decides whether a full copy
        /// is split into batches.
        /// </summary>
        private TravelModeCopyRowsDetails CopyBaseTableRows(TreeStructureItem<TravelModeProgressDetailItemInfo> progressItem, string tableName, long localChangeTrackingVersion, long maxChangeTrackingVersion, DataStructureInfo serverDataStructure, double availableMemoryInKiBPerThread)
        {
            // The handler is given both providers, and every fetch, insert, update and delete
            // below goes through it.
            var sqlChangeTrackingHandler = new SqlChangeTrackingHandler(ProviderToMasterDb, ProviderToTripDb);

            TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.TravelModeProcess, $"CopyBaseDataTableRows({tableName},...) ...sqlChangeTrackingHandler = {sqlChangeTrackingHandler}");

            // When the master no longer holds changes reaching back to localChangeTrackingVersion,
            // an incremental fetch could miss rows, so this value is compared with the local
            // version below.
            long minimalChangeTrackingVersionAnyWay = SqlChangeTrackingHandler.GetMinimalChangeTrackingVersion(ProviderToMasterDb, tableName);

            TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.TravelModeProcess, $"CopyBaseDataTableRows({tableName},...) ...minimalChangeTrackingVersion = {minimalChangeTrackingVersionAnyWay}");

            // Eight is the base step count; the batched path raises it once the batch size is
            // known.
            SetCountOfSteps(progressItem, 8);

            // A local version of 0 means there is no earlier copy to build on. For example, local
            // 120 with minimal 150 gives a full copy, while local 200 with minimal 150 gives an
            // incremental one.
            bool getAllRowsAnyWay = minimalChangeTrackingVersionAnyWay > localChangeTrackingVersion || localChangeTrackingVersion == 0;

            // These stay null on the paths that do not fill them, and the apply steps further down
            // skip null input.
            SqlMassDataTable insertedRows = null;
            SqlMassDataTable updatedRows = null;
            List<Guid> deletedRowsIds = null;

            if (getAllRowsAnyWay)
            {
                long tableSize = sqlChangeTrackingHandler.GetSize(tableName);

                // Worked example: a size of 2500 with 1000 KiB per thread gives 1 + 2.5 = 3.5,
                // which rounds up to 4 pieces. Because 1 is added before rounding up, a size of 0
                // gives a single piece, while any quotient large enough to move the double above
                // 1.0 already gives 2.
                double pieceCount = 1 + tableSize / availableMemoryInKiBPerThread;

                int tableSplitCount = (int)Math.Ceiling(pieceCount);

                // tableSplitCount is an integer, so this holds for 2 or more pieces.
                if (tableSplitCount > 1.5)
                {
                    // The ids are cut into consecutive batches, but the batch size comes from
                    // GetRowCount rather than from the id list.
                    var sortedIds = sqlChangeTrackingHandler.GetSortedIds(tableName);
                    int sortedIdsCount = sqlChangeTrackingHandler.GetRowCount(tableName);

                    // MoreLinq Batch yields batches of the given size, with a shorter last one.
                    // For example, 10000 rows in 4 pieces gives 10000/4 + 1 = 2501, so the batches
                    // hold 2501, 2501, 2501 and 2497 rows. The + 1 keeps the integer division
                    // remainder from spilling into an extra batch.
                    var pagedIds = sortedIds.Batch( sortedIdsCount / tableSplitCount + 1);

                    // With the numbers above this sets 8 + 2500 + 1 = 2509 steps.
                    SetCountOfSteps(progressItem, 8 + (sortedIdsCount/ tableSplitCount) + 1);

                    // j only numbers the batches for the log, as in "Part 2/4".
                    int j = 1;
                    pagedIds.ForEach(block =>
                    {
                        var reader = new SqlDataStructureReader(this, ProviderToTripDb, progressItem);

                        var part = $"{j}/{tableSplitCount}";
                        // Each batch is requested from GetPartialRows by its first id and its
                        // number of ids.
                        var firstIdInBlock = block.First();
                        j++;

                        SetProgress(progressItem, "TravelModeProcessStepFetchingNewRows");
                        TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.TravelModeProcess, "GetPartialRows(" + tableName + "), Part " + part);
                        insertedRows = sqlChangeTrackingHandler.GetPartialRows(tableName, block.Count(), firstIdInBlock);
                        TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.TravelModeProcess, $"GetPartialRows({tableName}), Part {part} -> insertedRows: {insertedRows}");

                        SetProgress(progressItem, "TravelModeProcessStepInsertingNewRows");
                        TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.TravelModeProcess, "InsertPartialRows(" + tableName + ",...), Part " + part);
                        long insertedRowsCount = sqlChangeTrackingHandler.InsertRows(tableName, insertedRows);
                        TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.TravelModeProcess, $"InsertPartialRows({tableName},...) , Part {part} -> insertedRowsCount: {insertedRowsCount}");

                        // Collecting after each inserted batch lets memory from earlier batches be
                        // reclaimed before the next fetch.
                        GC.Collect();
                    });
                    
                    // The batched path returns here, reporting the full row count as inserted with
                    // 0 updates and 0 deletes. It does not reach the shared insert step below or
                    // EnableIndexesOnExternalId.
                    return new TravelModeCopyRowsDetails(tableName, sortedIdsCount, 0, 0);
                }
                else
                {
                    SetProgress(progressItem, "TravelModeProcessStepFetchingNewRows");
                    TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.TravelModeProcess, "GetAllRows(" + tableName + ")");
                    // A single-piece table is read whole here and written by the shared insert
                    // step below.
                    insertedRows = sqlChangeTrackingHandler.GetAllRows(tableName);
                    TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.TravelModeProcess, $"GetAllRows({tableName}) -> insertedRows: {insertedRows}");

                    GC.Collect();
                }
            }
            else
            {
                SetProgress(progressItem, "TravelModeProcessStepFetchingNewRows");
                TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.TravelModeProcess, $"GetInsertedRows({tableName}, {localChangeTrackingVersion}, {maxChangeTrackingVersion})");
                // All three change sets are fetched for the same version range before any of them
                // is applied.
                insertedRows = sqlChangeTrackingHandler.GetInsertedRows( tableName, localChangeTrackingVersion, maxChangeTrackingVersion);
                TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.TravelModeProcess, $"GetInsertedRows({tableName}, {localChangeTrackingVersion}, {maxChangeTrackingVersion}) -> insertedRows: {insertedRows}");

                GC.Collect();

                SetProgress(progressItem, "TravelModeProcessStepFetchingUpdatedRows");
                TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.TravelModeProcess, $"GetUpdatedRows({tableName}, {localChangeTrackingVersion}, {maxChangeTrackingVersion})");
                updatedRows = sqlChangeTrackingHandler.GetUpdatedRows(tableName, localChangeTrackingVersion, maxChangeTrackingVersion);
                TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.TravelModeProcess, $"GetUpdatedRows({tableName}, {localChangeTrackingVersion}, {maxChangeTrackingVersion}) -> updatedRows: {updatedRows}");

                GC.Collect();

                SetProgress(progressItem, "TravelModeProcessStepFetchingDeletedRows");
                TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.TravelModeProcess, $"GetDeletedRows({tableName}, {localChangeTrackingVersion}, {maxChangeTrackingVersion})");
                deletedRowsIds = sqlChangeTrackingHandler.GetDeletedRows(tableName, localChangeTrackingVersion, maxChangeTrackingVersion);
                TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.TravelModeProcess, $"GetDeletedRows({tableName}, {localChangeTrackingVersion}, {maxChangeTrackingVersion}) -> deletedRowsIds: {deletedRowsIds.Count}");

                GC.Collect();
            }

            // SetProgress is called for each apply step even when there is nothing to do, so the
            // progress item advances the same way whether the copy was full or incremental.
            SetProgress(progressItem, "TravelModeProcessStepInsertingNewRows");
            long insertedRowsCount = 0;
            if (insertedRows != null)
            {
                TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.TravelModeProcess, "InsertRows(" + tableName + ",...)");
                insertedRowsCount = sqlChangeTrackingHandler.InsertRows(tableName, insertedRows);
                TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.TravelModeProcess, $"InsertRows({tableName},...) -> insertedRowsCount: {insertedRowsCount}");

                GC.Collect();
            }

            SetProgress(progressItem, "TravelModeProcessStepUpdatingExistingRows");
            long updatedRowsCount = 0;
            if (updatedRows != null)
            {
                TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.TravelModeProcess, "GetDeletedRows(" + tableName + ",...)");
                // Only the update step receives serverDataStructure.
                updatedRowsCount = sqlChangeTrackingHandler.UpdateRows(tableName, updatedRows, serverDataStructure);
                TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.TravelModeProcess, $"GetDeletedRows({tableName},...) -> updatedRowsCount: {updatedRowsCount}");

                GC.Collect();
            }

            SetProgress(progressItem, "TravelModeProcessStepDeletingObsoleteRows");
            long deletedRowsCount = 0;
            // An empty id list is skipped like null, so DeleteRows is only called with at least
            // one id. The reported count is the number of ids sent, not a value returned by the
            // handler.
            if (deletedRowsIds != null && deletedRowsIds.Any())
            {
                TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.TravelModeProcess, "GetDeletedRows(" + tableName + ",...)");
                deletedRowsCount = deletedRowsIds.Count;
                sqlChangeTrackingHandler.DeleteRows(tableName, deletedRowsIds);
                TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.TravelModeProcess, $"GetDeletedRows({tableName},...) -> deletedRowsCount: {deletedRowsCount}");

                GC.Collect();
            }

            if (ProviderToTripDb != null)
            {
                EnableIndexesOnExternalId(ProviderToTripDb, tableName);
            }

            // The batched branch has already returned, so these counts come from the whole-table
            // or incremental path.
            return new TravelModeCopyRowsDetails(tableName, insertedRowsCount, updatedRowsCount, deletedRowsCount);
        }

        /// <summary>
        /// Derives a table name from a zip entry path by dropping everything up to and including
        /// the first '/', then the last four characters. For example, "tables/Orders.xml" gives
        /// "Orders.xml" and then "Orders". With no '/', IndexOf returns -1 and the whole name is
        /// kept; a remainder shorter than four characters makes Remove throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private string ExtractTableNameFromEntry(ZipArchiveEntry entry)
        {
            var entryName = entry.FullName;
            var pos = entryName.IndexOf('/');
            var fileName = entryName.Substring(pos+1);
            return fileName.Remove(fileName.Length-4);
        }

        /// <summary>
        /// Tests whether a SQL server is working and already configured.
        /// </summary>
        /// <param name="sqlCredentials"></param>
        /// <param name="isOk"></param>
        /// <returns></returns>
        public OperationResult IsLocalSqlServerWorkingAndAlreadyConfigured(SqlCredentials sqlCredentials, out bool isOk)
        {
            TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.TravelModeCheckConnection, $"IsLocalSqlServerWorkingAndAlreadyConfigured() '" + sqlCredentials.ServerName + "'...");

            // Runs the same connection test as CheckTravelModeConnection, fed from the credentials
            // object. The outcome is handed back both through isOk and as Successful.
            var result = ConnectToLocalSqlServer(sqlCredentials.ServerName, sqlCredentials.SqlServerAuthenticationMode, sqlCredentials.UserName, sqlCredentials.Password,
                true);

            TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.TravelModeCheckConnection, $"connected: '{result}'");

            isOk = result;

            return new OperationResult() { Successful = result };
        }

        /// <summary>
        /// Discover instances of Sql Server installed locally.
        /// </summary>
        /// <param name="servers"></param>
        /// <returns></returns>
        public OperationResult DiscoverLocalSqlServers(out List<string> servers)
        {
            // servers is assigned first, so callers get an empty list rather than null even when
            // the platform check fails.
            servers = new List<string>();

            if (!OperatingSystem.IsWindows())
            {
                return new OperationResult(false, "Not supported on non-Windows operating systems");
            }

            try
            {
                // WMI's Win32_Service class lists every installed service; a SQL Server instance
                // is recognised by its executable path containing \sqlservr.exe.
                using (var mc = new ManagementClass("Win32_Service"))
                {
                    foreach (var service in mc.GetInstances())
                    {
                        var pathName = service.GetPropertyValue("PathName")?.ToString();
                        if (!string.IsNullOrEmpty(pathName) &&
                            pathName.Contains(@"\sqlservr.exe", StringComparison.InvariantCultureIgnoreCase))
                        {
                            var serviceName = service["Name"].ToString();
                            // Named instances run as "MSSQL$<instance>" and lose that
                            // six-character prefix, so "MSSQL$DEV" becomes ".\DEV". Any other
                            // service name is used as is after ".\".
                            if (serviceName?.StartsWith("MSSQL$", StringComparison.InvariantCultureIgnoreCase) == true)
                            {
                                serviceName = serviceName.Remove(0, 6);
                            }
                            servers.Add(".\\" + serviceName);
                        }
                    }
                    return new OperationResult() { Successful = true };
                }
            }
            catch (Exception e)
            {
                // Any WMI failure becomes an Error result, and entries added to servers before the
                // failure stay in the list.
                return new Error(e);
            }
        }

        /// <summary>
        /// Returns all user tables of the baseDb, wether or not they are relevant for Travel Mode.
        /// </summary>
        /// <returns></returns>
        public UserTableInfos GetAllUserTables()
        {
            var result = new UserTableInfos();

            ConnectToMasterDb();
            var reader = new SqlMassDataReader(this, ProviderToMasterDb);
            var allUserTables = reader.GetUserTables();

            allUserTables.ForEach(item =>
            {
                // Each table gets its id from GetTableId, its relevance from whether change
                // tracking is on, and its corruption flag from the primary key check.
                var userTableInfo = new UserTableInfo(GetTableId(item), item)
                {
                    IsTravelModeRelevant = IsChangeTrackingEnabled(item),
                    IsCorrupted = !PrimaryKeyIsCorrect(item)
                };

                result.Add(userTableInfo);
            });



            return result;
        }

        /// <summary>
        /// Returns all user tables of the baseDb.
        /// </summary>
        /// <param name="userTableNames"></param>
        /// <returns></returns>
        public UserTableInfos GetAllRelevantUserTables_unused(List<string> userTableNames)
        {
            ConnectToMasterDb();

            var taskIds = new UserTableInfos();

            // Lists tracked tables whose names match 'Z_%'. In LIKE the underscore matches any
            // single character, so this matches names of at least two characters that start with
            // Z.
            var sqlStatement =$"SELECT t.name AS Table_name, tr.*" + Environment.NewLine +
                              "FROM sys.change_tracking_tables tr" + Environment.NewLine +
                              "INNER JOIN sys.tables t on t.object_id = tr.object_id" + Environment.NewLine +
                              "where t.name like 'Z_%'";

            // When ProviderToMasterDb is null the reader is null, the using block accepts that,
            // and an empty collection is returned.
            using (var reader = ProviderToMasterDb?.ExecuteReader(CommandType.Text, sqlStatement))
            {
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        var tableName = reader.GetString(0);
                        // Column 1 is the first column of sys.change_tracking_tables, object_id,
                        // which is read as the table id.
                        var userTableInfo = new UserTableInfo(reader.GetInt32(1), tableName)
                        {
                            IsTravelModeRelevant = true
                        };

                        taskIds.Add(userTableInfo);
                    }
                }
            }

            return taskIds;
        }

        private void DisableIndexesOnExternalId(SqlLeegooBuilderProvider provider, string tableName)
        {
        }

        private void EnableIndexesOnExternalId(SqlLeegooBuilderProvider provider, string tableName)
        {
        }

        /// <summary>
        /// Returns all user tables of the baseDb which are Sync Relevant.
        /// </summary>
        /// <returns></returns>
        public UserTableInfos GetAllTablesWithChangeTrackingEnabled()
        {
            ConnectToMasterDb();

            var taskIds = new UserTableInfos();
            // The same query as above without a name filter, so it covers every table with change
            // tracking on.
            var sqlStatement = $"SELECT t.name AS Table_name, tr.*" + Environment.NewLine +
                               "FROM sys.change_tracking_tables tr" + Environment.NewLine +
                               "INNER JOIN sys.tables t on t.object_id = tr.object_id";

            using (var reader = ProviderToMasterDb?.ExecuteReader(CommandType.Text, sqlStatement))
            {
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        var tableName = reader.GetString(0);

                        // Every row is marked relevant, since only tables with change tracking on
                        // are returned.
                        var userTableInfo = new UserTableInfo(reader.GetInt32(1), tableName)
                        {
                            IsTravelModeRelevant = true
                        };

                        taskIds.Add(userTableInfo);
                    }
                }
            }

            return taskIds;
        }

        /// <summary>
        /// Sets the user given Travel-Mode-Relevance for a table.
        /// </summary>
        /// <param name="userTableInfo"></param>
        /// <returns></returns>
        public OperationResult SetUserTableTravelModeRelevance(UserTableInfo userTableInfo)
        {
            try
            {
                bool result = true;

                // Relevance is stored as the table's change tracking state, switched on or off to
                // match the flag. Any exception becomes an Error result; otherwise Successful is
                // always true.
                if (userTableInfo.IsTravelModeRelevant)
                {
                    ActivateChangeTracking(userTableInfo.TableName);
                }
                else
                {
                    DeActivateChangeTracking(userTableInfo.TableName);
                }

                return new OperationResult() { Successful = result };
            }
            catch (Exception e)
            {
                return new Error(e);
            }
        }

        /// <summary>
        /// Performes basic tests for Travel Mode and sets the CT specific table to the same options as our References.
        /// </summary>
        /// <returns></returns>
        public TravelModeProblems CheckTravelModePrerequisits()
        {
            var problems = new TravelModeProblems();

            ConnectToMasterDb();
            var reader = new SqlMassDataReader(this, ProviderToMasterDb);
            var allTables = reader.GetAllBaseDataTablesNames();
            var configTables = reader.GetAllDynamicDataTablesNames();
            var userTables = reader.GetUserTables();

            // A lazy query over the tracked tables fetched once, before any change below. Except
            // and Contains enumerate that in-memory collection again rather than querying the
            // database.
            var replTableItems = GetAllTablesWithChangeTrackingEnabled().Where(item => item.IsTravelModeRelevant).Select(item => item.TableName);

            // Each base data table without tracking is reported and has tracking switched on. The
            // problem counts as fixed when ActivateChangeTracking returns more than 0, and Except
            // also drops duplicate names.
            allTables.Except(replTableItems).ForEach(item =>
            {
                problems.Add(new TravelModeProblem("TravelModeProblemBaseDataTableWithoutChangeTrackingEnabled",
                    item) { Fixed = ActivateChangeTracking(item) > 0 });
            });

            // Each dynamic data table that is tracked is reported as fixed and then has tracking
            // switched off. The flag is set before DeActivateChangeTracking runs, so a failure
            // there surfaces as an exception, not as an unfixed problem.
            configTables.Where(item => replTableItems.Contains(item)).ForEach(item =>
            {
                problems.Add(new TravelModeProblem("TravelModeProblemConfigTablesWithChangeTrackingEnabled", item)
                { Fixed = true });
                DeActivateChangeTracking(item);
            });

            // Primary key problems are only reported here, never repaired.
            userTables.ForEach(item =>
            {
                if (!PrimaryKeyIsCorrect(item))
                {
                    problems.Add(new TravelModeProblem("TravelModeProblemPrimaryKeyIsNotCorrect", item)
                        { Fixed = false });
                }
            });

            return problems;
        }

        /// <summary>
        /// Disables Travel Mode by clearing all relevant items.
        /// </summary>
        public void DisableTravelMode()
        {
            ConnectToMasterDb();
            var reader = new SqlMassDataReader(this, ProviderToMasterDb);
            var allTables = reader.GetAllBaseDataTablesNames();
            var userTables = reader.GetUserTables();

            // Base tables are switched off without checking their state, whereas user tables are
            // first checked with IsChangeTrackingEnabled.
            allTables.ForEach(item =>
            {
                DeActivateChangeTracking(item);
            });

            userTables.ForEach(item =>
            {
                if (IsChangeTrackingEnabled(item))
                {
                    DeActivateChangeTracking(item);
                }
            });

            // Database-level tracking is switched off last, because SQL Server only allows that
            // once no table in the database still has change tracking on.
            DeactivateDatabaseChangeTracking();
        }

        /// <summary>
        /// Check Travel mode connection
        /// </summary>
        /// <param name="sqlserver"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="sqlServerAuthenticationMode"></param>
        /// <returns></returns>
        public bool CheckTravelModeConnection(string sqlserver, string username, string password, SqlServerAuthenticationMode sqlServerAuthenticationMode)
        {
            TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.TravelModeCheckConnection, "CheckTravelModeConnection() '" + sqlserver + "'...");

            // Returns only the bool, with no OperationResult wrapper.
            var result = ConnectToLocalSqlServer(sqlserver, sqlServerAuthenticationMode, username, password,
                true);

            TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.TravelModeCheckConnection, $"connected: '{result}'");

            return result;
        }

        /// <summary>
        /// Switch to existing Trip db
        /// </summary>
        /// <param name="credentials"></param>
        /// <returns></returns>
        public bool SwitchToExistingTripDb(SqlCredentials credentials)
        {
            TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.TravelModeCheckConnection, $"CheckTravelModeConnection() '" + credentials.ServerName + "'...");

            // Runs up to three steps, each only if the one before succeeded: connect to the
            // server, connect to the trip database with the same credentials, then call
            // SwitchDatabase. The logged and returned result is that of the last connection step
            // tried; SwitchDatabase's own outcome is not part of it.
            var result = ConnectToLocalSqlServer(credentials.ServerName, credentials.SqlServerAuthenticationMode, credentials.UserName, credentials.Password,
                true);

            if (result)
            {
                result = ConnectToLocalSqlServerTribDb(credentials);

                if (result)
                {
                    SwitchDatabase(credentials);
                }
            }

            TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.TravelModeCheckConnection, $"connected: '{result}'");

            return result;
        }
    }
}
