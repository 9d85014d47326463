/*
 * Decides whether Travel Mode is in use on this machine, sets SQL change tracking options on the
 * master database, and exports the test database into a compressed archive file. The export
 * connects to the master database, opens an archive over a new file, and queues three jobs on a
 * thread manager: metadata, data structure and mass data. Once the queue has been processed, it
 * marks the mass data progress finished and closes the archive. Progress nodes are looked up by
 * TaskId in a detail tree and are null when no progress info is passed. The provider overload of
 * IsTravelModeInUse turns a connection string into credentials and delegates to the credentials
 * overload.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.SerializeHelper;
using ZENSANIA.SqlDataStructureHelper;
using Microsoft.Data.SqlClient;
using System;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode
{
    public partial class TravelModeService : ServiceBase, ITravelModeService
    {
        private LBUser CurrentLBUser
        {
            get
            {
                // Without a logged-in user ID, the lookup is made with Guid.Empty rather than with
                // null.
                var loginGuid = IdentityService.LoginUserID ?? Guid.Empty;
                return _lbUsersService.GetLBUserForUserID(loginGuid);
            }
        }

        /// <summary>
        /// isInUse starts false, so every early return reports "not in use". On Linux and on
        /// terminal servers the check is skipped entirely.
        /// </summary>
        public OperationResult IsTravelModeInUse(SqlCredentials credentialsToLocalTripDb, out bool isInUse)
        {
            isInUse = false;
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                // Mobile devices cannot be a Travel Mode server and do not have to check if a Travel Mode server is in use.
                return new OperationResult();
            }
            if (EnvironmentInformation.RunningOnTerminalServer())
            {
                return new OperationResult();
            }
            TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.CheckIfTravelModeIsInUse, "CheckIfTravelModeIsInUse()...");
            // Only the exact setting value "1" counts as activated; any other value leaves isInUse
            // false without touching the database.
            var travelModeServerInUse = _sysSettingsService.GetParameterValue(SysSettingsParameter.IsTravelModeActivated) == "1";
            if (travelModeServerInUse)
            {
                TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.CheckIfTravelModeIsInUse, "CheckIfTravelModeIsInUse()... -> TravelModeIsNotConfigured");
                using (Entity database = _dbFactory.Create())
                {
                    // Travel Mode counts as in use only if SYS_LOG holds at least one row with
                    // EVENT "TravelMode" and DATA_1 "LastSynchronisationTimestamp". With
                    // activation set but no such row, the result is false.
                    isInUse = database.SYS_LOG.FirstOrDefault(item => item.EVENT.Equals("TravelMode") && item.DATA_1.Equals("LastSynchronisationTimestamp")) != null;
                }
            }
            return new OperationResult();
        }

        /// <summary>
        /// Any exception from the handler is returned as an Error result instead of being thrown to
        /// the caller.
        /// </summary>
        public OperationResult SetChangeTrackingOptions(int retention, bool autoCleanup)
        {
            try
            {
                SqlChangeTrackingHandler.SetChangeTrackingOptions(ProviderToMasterDb, retention, autoCleanup);
                return new OperationResult() { Successful = true };
            }
            catch (Exception ex)
            {
                return new Error(ex);
            }
        }

        public OperationResult IsTravelModeInUse(ILeegooBuilderProvider provider, out bool isInUse)
        {
            // Rebuilds the server, database and login from the provider's connection string. The
            // string need not be written by hand.
            var masterDb = new SqlConnectionStringBuilder(provider.ConnectionString);
            // IntegratedSecurity selects Windows authentication. Otherwise SQL Server
            // authentication is used with the user ID and password from the string.
            var credentialsToLocalTripDb = new SqlCredentials(masterDb.DataSource, masterDb.InitialCatalog, masterDb.IntegratedSecurity ? SqlServerAuthenticationMode.WindowsAuthentication : SqlServerAuthenticationMode.SqlServerAuthentication, masterDb.UserID, masterDb.Password);
            return IsTravelModeInUse(credentialsToLocalTripDb, out isInUse);
        }

        public OperationResult ExportCompressedTestDatabase(out string exportedDataFileName, TravelModeProgressDetailsInfo progressDetailsInfo = null)
        {
            // The out value is assigned first so that it is empty, not unassigned, when an
            // exception occurs before the path is built.
            exportedDataFileName = string.Empty;
            try
            {
                var tempFolderName = GetTempFolderName(); // Used to export compressed TestDb which will be sent to TravelMode client (smartphone, laptop).
                // The GUID suffix keeps each export's file name unique in the temp folder, for
                // example "TestDatabase.zip_" followed by a new GUID.
                exportedDataFileName = Path.Combine(tempFolderName, $"TestDatabase.zip_{Guid.NewGuid()}");
                // The export's own result is returned unchanged. The DatabaseExport out value is
                // discarded because the data lives in the file.
                var operationResult = AsyncExportTestDatabase(exportedDataFileName, out _, progressDetailsInfo);
                // Runs whether the export succeeded or returned an Error, before the result is
                // handed back.
                SendRemainingUpdateTravelModeIndicatorSteps();
                GC.Collect();
                return operationResult;
            }
            catch (Exception ex)
            {
                return new Error(ex);
            }
        }

        public OperationResult ExportTestDatabase(out DatabaseExport exportedData, TravelModeProgressDetailsInfo progressDetailsInfo = null)
        {
            throw new NotImplementedException("Not implemented, yet. Use ExportCompressedTestDatabase() instead.");
        }

        private OperationResult AsyncExportTestDatabase(string exportedDataFileName, out DatabaseExport exportedData, TravelModeProgressDetailsInfo progressDetailsInfo)
        {
            try
            {
                ConnectToMasterDb();
                // FileMode.Create truncates any existing file with the same name. The archive
                // writes to this stream until it is closed further down.
                FileStream fileStream = new(exportedDataFileName, FileMode.Create);
                var archive = new global::TravelModeCompressor.Archive(fileStream);
                TravelModeThreadManager threadManager = new(60);
                // With no progress info, every node below is null, and the progress helpers
                // receive null.
                var metaDataReaderProgressDetailItemInfo = progressDetailsInfo?.DetailItems?.FindInBreadth(item => item.Value.TaskId == TaskId.DatabaseMetaReader);
                // Three steps, matching the three SetProgress calls on this node: after the
                // database metadata, after the server metadata, and in the archive callback.
                SetCountOfSteps(metaDataReaderProgressDetailItemInfo, 3);
                var metaData = new TravelModeMetadata();
                threadManager.AddToQueue(() =>
                {
                    var readSqlDatabaseMetaDataProgressDetailItemInfo = metaDataReaderProgressDetailItemInfo?.FindInBreadth(item => item.Value.TaskId == TaskId.ReadSqlDatabaseMetaData);
                    // Two steps: one at the start and one when reading is done.
                    SetCountOfSteps(readSqlDatabaseMetaDataProgressDetailItemInfo, 2);
                    SetProgress(readSqlDatabaseMetaDataProgressDetailItemInfo, "TravelModeProcessStepReadingSqlDatabaseMetaData");
                    ReadSqlDatabaseMetaData(ProviderToMasterDb!, metaData.MasterDbInformation.DatabaseInformation);
                    SetProgress(readSqlDatabaseMetaDataProgressDetailItemInfo, "TravelModeProcessStepReadingSqlDatabaseMetaDataDone");
                    SetProgress(metaDataReaderProgressDetailItemInfo, null);
                    var readSqlServerMetaDataProgressDetailItemInfo = metaDataReaderProgressDetailItemInfo?.FindInBreadth(item => item.Value.TaskId == TaskId.ReadSqlServerMetaData);
                    SetCountOfSteps(readSqlServerMetaDataProgressDetailItemInfo, 2);
                    SetProgress(readSqlServerMetaDataProgressDetailItemInfo, "TravelModeProcessStepReadingSqlServerMetaData");
                    ReadSqlServerMetaData(ProviderToMasterDb!, metaData.MasterDbInformation.SqlServerInformation);
                    SetProgress(readSqlServerMetaDataProgressDetailItemInfo, "TravelModeProcessStepReadingSqlServerMetaDataDone");
                    SetProgress(metaDataReaderProgressDetailItemInfo, null);
                    var compressMetaDataReaderProgressDetailItemInfo = metaDataReaderProgressDetailItemInfo?.FindInBreadth(item => item.Value.TaskId == TaskId.CompressMetaData);
                    SetCountOfSteps(compressMetaDataReaderProgressDetailItemInfo, 2);
                    SetProgress(compressMetaDataReaderProgressDetailItemInfo, "TravelModeProcessStepCompressingMetaData");
                    // Serialization happens only after both reads have filled metaData. The
                    // metadata reader is reported done in the completion callback, so only once
                    // the entry has been handled by the archive.
                    archive.AddEntryAsync("Metadata.bin", new TravelModeObjectSerializer().SerializeObjectToStream(metaData), entryName =>
                    {
                        SetProgress(compressMetaDataReaderProgressDetailItemInfo, "TravelModeProcessStepCompressingMetaDataDone");
                        SetProgress(metaDataReaderProgressDetailItemInfo, "TravelModeProcessStepReadingMetaDataDone");
                    });
                });
                var dataStructureReaderProgressDetailItemInfo = progressDetailsInfo?.DetailItems?.FindInBreadth(item => item.Value.TaskId == TaskId.DataStructureReader);
                // The reader is handed this node. The final step is reported in the archive
                // callback once DatabaseStructure.bin has been added.
                SetCountOfSteps(dataStructureReaderProgressDetailItemInfo, 3);
                SqlDataStructureReader dataStructureReader = new(this, ProviderToMasterDb!, dataStructureReaderProgressDetailItemInfo);
                threadManager.AddToQueue(() =>
                {
                    DataStructureInfo dataStructure = dataStructureReader.GetDataStructureInfo();
                    archive.AddEntryAsync("DatabaseStructure.bin", new TravelModeObjectSerializer().SerializeObjectToStream(dataStructure), entryName =>
                    {
                        SetProgress(dataStructureReaderProgressDetailItemInfo, "TravelModeProcessStepReadingDataStructureDone");
                    });
                });
                var exportMassDataProgressDetailItemInfo = progressDetailsInfo?.DetailItems?.FindInBreadth(item => item.Value.TaskId == TaskId.ExportMassData);
                SqlMassDataReader massDataReader = new(this, ProviderToMasterDb!, exportMassDataProgressDetailItemInfo);
                SqlMassData? massData = null;
                threadManager.AddToQueue(() =>
                {
                    // The mass data reader writes its entries straight into the shared archive,
                    // using the compressor in in-memory mode.
                    massData = massDataReader.ReadBaseData(archive, false, _travelModeCompressor, OperationMode.InMemory);
                });
                // Jobs are only queued above. Processing starts here, so the archive is closed
                // only after this call returns.
                threadManager.StartProcessing();
                // Mass data progress is finished here rather than in a callback, because its job
                // adds no entry through AddEntryAsync.
                SetProgressFinished(exportMassDataProgressDetailItemInfo);
                archive.Close();
                // exportedData is null on both paths; the exported content exists only in the
                // archive file.
                exportedData = null!;
                return new OperationResult{Successful = true };
            }
            catch (Exception ex)
            {
                exportedData = null!;
                // Any exception is returned as an Error result, including one from creating the
                // file or connecting to the master database.
                return new Error(ex);
            }
        }
    }
}
