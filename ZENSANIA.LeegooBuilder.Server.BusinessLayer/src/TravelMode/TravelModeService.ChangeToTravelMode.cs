/*
 * Switches the logged-in user into travel mode. It collects client and database metadata into a
 * TravelModeMetadata, then prepares or rebuilds a trip database on the local SQL server. Base and
 * user table rows changed since the last switch are copied from the master in parallel. The chosen
 * proposals are locked on the master and exported, details of the master are stored in the trip
 * database, and the user is marked as traveling. The connection then moves to the trip database,
 * where the proposals are imported. Progress goes to a tree of detail items found by TaskId. Any
 * item may be null, and the Set helpers receive it as it is.
 */
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Dialogs.ImportExport;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.TravelMode;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DynamicEntities;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Scipting;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode;

public partial class TravelModeService : ServiceBase, ITravelModeService
{
    // State of one switch into travel mode, shared with the copy and export steps (TravelModeService.CopyRowsAndProposals.cs).
    private TravelModeService travelModeProcessor => this;
    /// <summary>
    /// The candidates of the current run, assigned at its start; the full-access and view-only
    /// lists decide which proposals are exported.
    /// </summary>
    private TravelModeProposalCandidates proposalCandidates;
    /// <summary>
    /// Per-table counts of inserted, updated and deleted rows. The list is replaced at the start of
    /// each run and summed into the log line after copying.
    /// </summary>
    private List<TravelModeCopyRowsDetails> copyRowSummary;
    /// <summary>
    /// The change tracking version the trip database was last brought up to, read from the trip
    /// database before copying.
    /// </summary>
    private long localChangeTrackingVersion;
    /// <summary>
    /// The master's change tracking version at the start of copying. After every table copy
    /// finishes it is stored as the trip database's new local version, so the next switch starts
    /// from it.
    /// </summary>
    private long currentChangeTrackingVersion;
    /// <summary>
    /// The master's table structure, used to compare against an existing trip database and to
    /// create objects in a new one.
    /// </summary>
    private DataStructureInfo serverDataStructure;
    /// <summary>
    /// Memory budget per copy thread in KiB. For example, 4,194,304 KiB (4 GiB) available and
    /// MaxRunningThreads of 4 give 1,048,576 KiB per thread.
    /// </summary>
    private double availableMemoryInKiBPerThread;
    /// <summary>
    /// Progress items kept in fields so that the copy and export methods can advance them.
    /// </summary>
    private TreeStructureItem<TravelModeProgressDetailItemInfo> copyRelevantTableRowsProgressDetailItemInfo;
    private TreeStructureItem<TravelModeProgressDetailItemInfo> copyBaseDataTablesRowsProgressDetailItemInfo;
    private TreeStructureItem<TravelModeProgressDetailItemInfo> copyUserDataTablesRowsProgressDetailItemInfo;
    private TreeStructureItem<TravelModeProgressDetailItemInfo> copyProposalsProgressDetailItemInfo;

    /// <summary>
    /// Copies the base data, the relevant user tables and the chosen proposals from the master database into the
    /// trip database on the local SQL server, locks the proposals on the master and switches to the trip database.
    /// </summary>
    private OperationResult AsyncChangeToTravelMode(SqlCredentials credentialsToLocalSqlServer, TravelModeProposalCandidates proposalCandidates, TravelModeProgressDetailsInfo progressDetailsInfo)
    {
        // The log starts each run with an entry naming the method.
        TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, null, "AsyncChangeToTravelMode()");
        this.proposalCandidates = proposalCandidates;
        copyRowSummary = new List<TravelModeCopyRowsDetails>();
        // Without a logged-in user, Guid.Empty is used as the id for the trip database lock and
        // for favorites.
        var userId = IdentityService.LoginUserID ?? Guid.Empty;
        // The trip database name comes from the local credentials. It is reused for the files of
        // the new database, for the user's Traveling mark and for the credentials file.
        var tripDbName = credentialsToLocalSqlServer.DatabaseName;
        var metaData = new TravelModeMetadata();

        // Client versions
        var clientVersionsItem = progressDetailsInfo?.DetailItems.FindInBreadth(item => item.Value.TaskId == TaskId.GettingClientVersions);
        SetCountOfSteps(clientVersionsItem, 2);
        var binariesItem = clientVersionsItem?.FindInBreadth(item => item.Value.TaskId == TaskId.GettingClientBinariesVersions);
        SetCountOfSteps(binariesItem, 2);
        SetProgress(binariesItem, "TravelModeProcessStepGettingClientBinariesVersions");
        // Binary version details are collected into the master section of the metadata.
        GetBinariesInfos(metaData.MasterDbInformation.BinaryInformation);
        SetProgressFinished(binariesItem, "TravelModeProcessStepGettingClientBinariesVersionsDone");
        SetProgress(clientVersionsItem, null);
        var sqlScriptsItem = clientVersionsItem?.FindInBreadth(item => item.Value.TaskId == TaskId.GettingSqlScripts);
        SetCountOfSteps(sqlScriptsItem, 2);
        SetProgress(sqlScriptsItem, "TravelModeProcessStepGettingSqlScripts");
        GetCommonSqlScripts(metaData.MasterDbInformation);
        SetProgressFinished(sqlScriptsItem, "TravelModeProcessStepGettingSqlScriptsDone");
        SetProgressFinished(clientVersionsItem, null);

        // Read meta data of the master database and of the local SQL server (and its trip database, if one exists)
        var readMetaItem = progressDetailsInfo?.DetailItems.FindInBreadth(item => item.Value.TaskId == TaskId.ReadingMetaData);
        SetCountOfSteps(readMetaItem, 2);
        // Connects to the master database before any of its metadata is read.
        ConnectToMasterDb();
        TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.ConnectToLocalSqlServer, "ConnectToLocalSqlServer()...", credentialsToLocalSqlServer.ServerName);
        // If the local server cannot be reached, the run stops before anything is changed.
        if (!ConnectToLocalSqlServer(credentialsToLocalSqlServer.ServerName, credentialsToLocalSqlServer.SqlServerAuthenticationMode, credentialsToLocalSqlServer.UserName, credentialsToLocalSqlServer.Password, true))
            return new OperationResult(false, "LocalSqlServerNotReachable");
        // True when the trip database could be connected, meaning it already exists. The same call
        // is repeated after a drop and after creation, and its result is used again each time.
        var tripDbExisted = ConnectToLocalSqlServerTribDb(credentialsToLocalSqlServer);
        var readDatabaseMetaItem = readMetaItem?.FindInBreadth(item => item.Value.TaskId == TaskId.ReadingDatabaseMetaData);
        SetCountOfSteps(readDatabaseMetaItem, 2);
        SetProgress(readDatabaseMetaItem, "TravelModeProcessStepReadingSqlDatabaseMetaData");
        ReadSqlDatabaseMetaData(ProviderToMasterDb, metaData.MasterDbInformation.DatabaseInformation);
        ReadSqlDatabaseMetaData(ProviderToTripDb, metaData.TripDbInformation.DatabaseInformation);
        SetProgressFinished(readDatabaseMetaItem, "TravelModeProcessStepReadingSqlDatabaseMetaDataDone");
        SetProgress(readMetaItem, null);
        var readServerMetaItem = readMetaItem?.FindInBreadth(item => item.Value.TaskId == TaskId.ReadingSqlServerMetaData);
        SetCountOfSteps(readServerMetaItem, 2);
        SetProgress(readServerMetaItem, "TravelModeProcessStepReadingSqlServerMetaData");
        ReadSqlServerMetaData(ProviderToMasterDb, metaData.MasterDbInformation.SqlServerInformation);
        ReadSqlServerMetaData(ProviderToLocalSqlServer, metaData.TripDbInformation.SqlServerInformation);
        SetProgressFinished(readServerMetaItem, "TravelModeProcessStepReadingSqlServerMetaDataDone");
        SetProgressFinished(readMetaItem, null);

        // Server data structure
        var structureItem = progressDetailsInfo?.DetailItems.FindInBreadth(item => item.Value.TaskId == TaskId.GetServerDataStructureInfo);
        var serverStructureReader = new SqlDataStructureReader(this, ProviderToMasterDb, structureItem);
        // Without a progress item only the dynamic-entities structure is read; with one, the full
        // structure is read.
        serverDataStructure = structureItem is null ? serverStructureReader.GetDataStructureInfoForDynamicEntities() : serverStructureReader.GetDataStructureInfo();
        SetProgressFinished(structureItem, "TravelModeProcessStepReadingDataStructureDone");

        // Check: an existing trip database must be a copy of the same customer database
        var checkItem = progressDetailsInfo?.DetailItems.FindInBreadth(item => item.Value.TaskId == TaskId.CheckingClientPrerequisits);
        SetCountOfSteps(checkItem, 2);
        SetProgress(checkItem, "TravelModeProcessStepCheckMetaDataCompatibility");
        // The switch is refused only when an existing trip database carries a customer id that
        // differs from the master's. With no trip database, or with an empty id there, the check
        // passes.
        var tripCustomerId = metaData.TripDbInformation.DatabaseInformation.EspCustomerId;
        if (tripDbExisted && !string.IsNullOrEmpty(tripCustomerId) && tripCustomerId != metaData.MasterDbInformation.DatabaseInformation.EspCustomerId)
            return new OperationResult { Successful = false, DetailedMessage = "MetaDataNotCompatible" };
        SetProgressFinished(checkItem, "TravelModeProcessStepCheckMetaDataCompatibilityDone");

        // Prepare the trip database: a new one, or one left by an unfinished switch or with another table structure, is built anew
        var prepareItem = progressDetailsInfo?.DetailItems.FindInBreadth(item => item.Value.TaskId == TaskId.PreparingLocalSqlDatabase);
        SetCountOfSteps(prepareItem, 3);
        SetProgress(prepareItem, "TravelModeProcessStepPreparingLocalSqlDatabase");
        if (tripDbExisted)
        {
            TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.CheckIncompleteChangeToTravelMode, "CheckIncompleteChangeToTravelMode()...");
            var clientDataStructure = new SqlDataStructureReader(this, ProviderToTripDb).GetDataStructureInfoForDynamicEntities();
            // An existing trip database is dropped and rebuilt when a lock for this user is still
            // set from an earlier run, or when its table structure differs in any way from the
            // master's.
            if (SqlChangeTrackingHandler.IsLocked(ProviderToTripDb, userId) || CompareDataStructures(clientDataStructure, serverDataStructure).Any())
            {
                DropDatabase(tripDbName);
                // After the drop the flag is read again; when it is false, the next block creates
                // the database.
                tripDbExisted = ConnectToLocalSqlServerTribDb(credentialsToLocalSqlServer);
            }
        }
        if (!tripDbExisted)
        {
            TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.CreateTripDbIfNecessarry, "CreateTripDb()...", tripDbName);
            var dataPath = SqlDatabaseManager.GetDefaultDataPath(ProviderToLocalSqlServer);
            // The data and log files go to the server's default data path and are named after the
            // database, for example TripDb.mdf and TripDb_log.ldf. If either the creation or the
            // connection fails, the run ends with a failure.
            if (!CreateEmptyDatabase(tripDbName, Path.Combine(dataPath, tripDbName + ".mdf"), Path.Combine(dataPath, tripDbName + "_log.ldf")) || !ConnectToLocalSqlServerTribDb(credentialsToLocalSqlServer))
                return new OperationResult(false, "TripDatabaseNotCreated");
            // The new database receives the master's structure, so the comparison on the next
            // switch finds no differences.
            new SqlDataStructureWriter(ProviderToTripDb).CreateObjects(serverDataStructure);
        }
        // This lock marks an unfinished switch. Any return or exception before ClearLock at the
        // end leaves it set, so the next run drops and rebuilds the trip database.
        SqlChangeTrackingHandler.SetLock(ProviderToTripDb, userId);
        SetProgress(prepareItem, null);

        var changingEventItem = prepareItem?.FindInBreadth(item => item.Value.TaskId == TaskId.FireOnChangingToTravelModeEvent);
        SetCountOfSteps(changingEventItem, 2);
        SetProgress(changingEventItem, "TravelModeProcessStepFireOnChangingToTravelModeEvent");
        // Both entity wrappers are passed to the ChangingToTravelMode script and later reused for
        // the ChangedToTravelMode script.
        var argsEntityOfMasterDb = new DynamicEntityBase(IdentityService, true, ProviderToMasterDb.ConnectionString);
        var argsEntityOfTripDb = new DynamicEntityBase(IdentityService, true, ProviderToTripDb.ConnectionString);
        var scriptExecuteResult = _programEventService.ChangingToTravelMode(new ChangingToTravelModeArgs(argsEntityOfMasterDb, argsEntityOfTripDb), out var changingReturnArgs);
        // Script errors, or a script that sets AbortOperation, stop the switch before any rows are
        // copied. The lock set above stays in place.
        if (scriptExecuteResult.HasErrors)
            return new OperationResult(false, scriptExecuteResult.ErrorMessage);
        if (changingReturnArgs?.AbortOperation == true)
            return new OperationResult(false, "ChangeToTravelModeAborted");
        SetProgressFinished(changingEventItem, "TravelModeProcessStepFireOnChangingToTravelModeEventDone");
        SetProgressFinished(prepareItem, "TravelModeProcessStepPreparingLocalSqlDatabaseDone");

        // Copy the rows changed since the last switch (all rows into a new trip database)
        copyRelevantTableRowsProgressDetailItemInfo = progressDetailsInfo?.DetailItems.FindInBreadth(item => item.Value.TaskId == TaskId.CopyRelevantTableRows);
        copyBaseDataTablesRowsProgressDetailItemInfo = copyRelevantTableRowsProgressDetailItemInfo?.FindInBreadth(item => item.Value.TaskId == TaskId.CopyBaseDataTablesRows);
        copyUserDataTablesRowsProgressDetailItemInfo = copyRelevantTableRowsProgressDetailItemInfo?.FindInBreadth(item => item.Value.TaskId == TaskId.CopyUserDataTablesRows);
        localChangeTrackingVersion = SqlChangeTrackingHandler.GetLocalChangeTrackingVersion(ProviderToTripDb);
        currentChangeTrackingVersion = SqlChangeTrackingHandler.GetCurrentChangeTrackingVersion(ProviderToMasterDb);
        // The reader works on the master only and lists the base data tables and the relevant user
        // tables, with one copy task per table.
        var massDataReader = new SqlMassDataReader(this, ProviderToMasterDb, null);
        var baseDataTables = massDataReader.GetAllBaseDataTablesNames();
        var userDataTables = massDataReader.GetRelevantUserTables();
        // Each table counts as one step, and the parent item counts the tables of both groups. For
        // example, 30 base and 12 user tables give 42 steps.
        SetCountOfSteps(copyBaseDataTablesRowsProgressDetailItemInfo, baseDataTables.Count);
        SetCountOfSteps(copyUserDataTablesRowsProgressDetailItemInfo, userDataTables.Count);
        SetCountOfSteps(copyRelevantTableRowsProgressDetailItemInfo, baseDataTables.Count + userDataTables.Count);
        var txManager_80 = new TravelModeThreadManager(80);
        // The budget is worked out before the tasks are queued, so every copy thread sees the same
        // value.
        availableMemoryInKiBPerThread = GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / 1024d / txManager_80.MaxRunningThreads;
        var copyTasks = new List<Task>();
        // Tasks are only queued here; none of them runs until StartProcessing is called.
        baseDataTables.ForEach(table => copyTasks.Add(txManager_80.AddToQueue(() => CopyBaseDataTableRows(table))));
        userDataTables.ForEach(table => copyTasks.Add(txManager_80.AddToQueue(() => CopyUserDataTableRows(table))));
        txManager_80.StartProcessing();
        // A failed table copy fails the switch.
        Task.WaitAll(copyTasks.ToArray());
        // Favorites are copied on the calling thread once all table copies have ended.
        copyRowSummary.Add(CopyFavorites(userId));
        // The new version is stored only after every copy finished, so a failed copy leaves the
        // old version in place and the next run copies those rows again.
        SqlChangeTrackingHandler.SetLocalChangeTrackingVersion(ProviderToTripDb, currentChangeTrackingVersion);
        SqlChangeTrackingHandler.SetLastSynchronisationTimestamp(ProviderToTripDb, DateTime.Now);
        TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.CopyRelevantTableRows, "CopyRelevantTableRows() -> finished", $"{copyRowSummary.Sum(item => item.InsertedRowsCount)} rows inserted, {copyRowSummary.Sum(item => item.UpdatedRowsCount)} rows updated, {copyRowSummary.Sum(item => item.DeletedRowsCount)} rows deleted");
        SetProgressFinished(copyBaseDataTablesRowsProgressDetailItemInfo, null);
        SetProgressFinished(copyUserDataTablesRowsProgressDetailItemInfo, null);
        SetProgressFinished(copyRelevantTableRowsProgressDetailItemInfo, "TravelModeProcessStepCopyingDataTableRowsDone");

        // Lock the chosen proposals on the master database, then export them (the lock travels with them)
        var tempPath = Path.Combine(SpecialFolderHelper.LbNet, @"temp\TravelMode");
        // The temp folder is created if it is missing, and files left in it from before are
        // deleted so the export path is free.
        if (!Directory.Exists(tempPath)) Directory.CreateDirectory(tempPath);
        new DirectoryInfo(tempPath).GetFiles().ToList().ForEach(fileInfo => fileInfo.Delete());
        var expProTempPath = Path.Combine(tempPath, "LeegooProposalExport.lbpex");
        // Full-access and view-only proposals are merged and made distinct, so a proposal in both
        // lists is exported once.
        var proposalIds = proposalCandidates.FullAccess.Concat(proposalCandidates.ViewOnly).Select(item => item.InternalProposalId).Distinct().ToList();
        var exportedProposalInfos = new List<ExportedProposalInfo>();
        copyProposalsProgressDetailItemInfo = progressDetailsInfo?.DetailItems.FindInBreadth(item => item.Value.TaskId == TaskId.CopyProposals);
        var exportProposalProgressDetailItemInfo = copyProposalsProgressDetailItemInfo?.FindInBreadth(item => item.Value.TaskId == TaskId.ExportProposals);
        var importProposalProgressDetailItemInfo = copyProposalsProgressDetailItemInfo?.FindInBreadth(item => item.Value.TaskId == TaskId.ImportProposals);
        if (proposalIds.Any())
        {
            // Each proposal counts twice in the parent item, once for export and once for import.
            SetCountOfSteps(copyProposalsProgressDetailItemInfo, proposalIds.Count * 2);
            SetCountOfSteps(exportProposalProgressDetailItemInfo, proposalIds.Count);
            SetProgress(copyProposalsProgressDetailItemInfo, "TravelModeProcessStepCopyProposals");
            SetProgress(exportProposalProgressDetailItemInfo, "TravelModeProcessStepExportProposal");
            using (var entityContext = _dbFactory.Create())
            {
                var lockChanged = false;
                // The |= operator keeps lockChanged true once any SetTravelModeLock call returns
                // true, and a single SaveChanges then writes all changes; when no call changes
                // anything, nothing is saved.
                foreach (var proposalEntity in entityContext.Proposal.Where(x => proposalIds.Contains(x.InternalProposalID)).ToList())
                    lockChanged |= SetTravelModeLock(proposalEntity);
                if (lockChanged)
                    entityContext.SaveChanges();
            }

            var exportParameters = new ExportProposalParameters { IsUsingTravelmode = true, ProposalIds = proposalIds, ExportFilePath = expProTempPath };
            // The handler is attached only for the duration of the export and removed afterwards,
            // so later progress events of the parameter do not reach this run.
            Action<Task<ProgressUpdate>> exportProgressUpdate = _ => UpdateExportProposalProgress(exportProposalProgressDetailItemInfo);
            exportParameters.ProgressUpdate += exportProgressUpdate;
            Result<ExportResult>? exportProposalsResult = null;
            // Blocks until the asynchronous export finishes; its result is captured by the lambda.
            SynchronousAsyncRunner.Run(async () => exportProposalsResult = await ExportProposalAsync(exportParameters));
            exportParameters.ProgressUpdate -= exportProgressUpdate;
            // Without an export result the list stays empty, and the import step after the switch
            // is skipped.
            if (exportProposalsResult is not null)
                exportedProposalInfos = exportProposalsResult.Value.ProposalExportResults.Select(prr => prr.ProposalInfo).ToList();
            TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.ExportProposal, "ExportProposal(),...) -> finished");
            SetProgressFinished(exportProposalProgressDetailItemInfo, "TravelModeProcessStepExportingProposalDone");
        }

        var finalizingItem = progressDetailsInfo?.DetailItems.FindInBreadth(item => item.Value.TaskId == TaskId.Finalizing);
        // Five child steps follow: save master details, switch database, delete temp files, adapt
        // config files and the changed event.
        SetCountOfSteps(finalizingItem, 5);
        SetProgress(finalizingItem, "TravelModeProcessStepFinalizing");

        // Master details kept in the trip database for the way back
        var saveMasterDetailsItem = finalizingItem?.FindInBreadth(item => item.Value.TaskId == TaskId.SaveMasterDatabaseDetails);
        SetCountOfSteps(saveMasterDetailsItem, 2);
        SetProgress(saveMasterDetailsItem, "TravelModeProcessStepSaveMasterDatabaseDetails");
        // These master details are written into the trip database while both connections are still
        // open, so the way back knows its target.
        SqlChangeTrackingHandler.SaveMasterDatabaseName(ProviderToTripDb, SqlChangeTrackingHandler.GetDatabaseName(ProviderToMasterDb));
        SqlChangeTrackingHandler.SaveMasterDatabaseHostName(ProviderToTripDb, SqlChangeTrackingHandler.GetDatabaseHostName(ProviderToMasterDb));
        SqlChangeTrackingHandler.SaveMasterDatabaseId(ProviderToTripDb, SqlChangeTrackingHandler.GetDatabaseId(ProviderToMasterDb));
        SqlChangeTrackingHandler.SaveCryptedCredentials(ProviderToTripDb);
        SqlChangeTrackingHandler.SaveTravelModeRevisionLevel(ProviderToTripDb, SqlChangeTrackingHandler.LoadTravelModeRevisionLevelFromSysSettings(ProviderToMasterDb));
        // -1 is stored when the master has no restore history id.
        SqlChangeTrackingHandler.SaveMasterDatabaseLastRestoreHistoryId(ProviderToTripDb, SqlChangeTrackingHandler.GetDatabaseLastRestoreHistoryId(ProviderToMasterDb) ?? -1);
        var lastRestoreDate = SqlChangeTrackingHandler.GetDatabaseLastRestoreHistoryDate(ProviderToMasterDb);
        // The restore date is saved only when the master has one.
        if (lastRestoreDate.HasValue)
            SqlChangeTrackingHandler.SaveMasterDatabaseLastRestoreHistoryDate(ProviderToTripDb, lastRestoreDate.Value);
        SqlChangeTrackingHandler.SaveMasterDatabaseLastRestoreHistoryUserName(ProviderToTripDb, SqlChangeTrackingHandler.GetDatabaseLastRestoreHistoryUserName(ProviderToMasterDb));
        // Project and proposal details of the master are written to files in the LbNet folder,
        // outside either database.
        SqlDatabaseManager.ExportMasterDatabaseProjectDetails(ProviderToMasterDb, Path.Combine(SpecialFolderHelper.LbNet, TravelModeFileNames.TravelModeProjectDetailsFileName));
        SqlDatabaseManager.ExportMasterDatabaseProposalDetails(ProviderToMasterDb, Path.Combine(SpecialFolderHelper.LbNet, TravelModeFileNames.TravelModeProposalDetailsFileName));
        SetProgressFinished(saveMasterDetailsItem, "TravelModeProcessStepSaveMasterDatabaseDetailsDone");
        SetProgress(finalizingItem, null);

        // Mark the user as traveling on the master (read by GetCurrentlyTravelingUsers), then switch to the trip database
        var lbUser = CurrentLBUser;
        // The format is the trip database name, the machine name and the local time as
        // yyyyMMddHHmmss, separated by '|'. The user is saved before the switch below, while the
        // master is still the current database.
        lbUser.Traveling = $"{tripDbName}|{Environment.MachineName}|{DateTime.Now:yyyyMMddHHmmss}";
        _lbUsersService.SaveLBUser(lbUser);

        var switchItem = finalizingItem?.FindInBreadth(item => item.Value.TaskId == TaskId.SwitchToLocalTripDb);
        SetCountOfSteps(switchItem, 2);
        SetProgress(switchItem, "TravelModeProcessStepSwitchToLocalTripDb");
        TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.SwitchToLocalTripDb, "SwitchToLocalTripDb()...", $"{tripDbName}@{credentialsToLocalSqlServer.ServerName}");
        // From here on the work targets the trip database, and the context created below for the
        // duplicate check reads from it.
        SwitchDatabase(credentialsToLocalSqlServer);
        SetProgressFinished(switchItem, "TravelModeProcessStepSwitchToLocalTripDbDone");
        SetProgress(finalizingItem, null);

        // Import the exported proposals into the trip database
        if (exportedProposalInfos.HasItems())
        {
            SetCountOfSteps(importProposalProgressDetailItemInfo, exportedProposalInfos.Count);
            SetProgress(importProposalProgressDetailItemInfo, "TravelModeProcessStepImportProposal");
            // Ids are compared against proposals already in the trip database. For example, if two
            // of three exported proposals already exist there, those two get Replace and the third
            // keeps a null action.
            var proposalIdsToBeChecked = exportedProposalInfos.Select(x => x.InternalProposalID);
            var existingProposalIdsOnTripDb = new List<Guid>();
            using (var entityContext = _dbFactory.Create())
                existingProposalIdsOnTripDb.AddRange(entityContext.Proposal.Where(x => proposalIdsToBeChecked.Contains(x.InternalProposalID)).Select(x => x.InternalProposalID));
            exportedProposalInfos.ForEach(proposal => proposal.DuplicateAction = existingProposalIdsOnTripDb.Contains(proposal.InternalProposalID) ? ImportProposalDuplicateDialogAction.Replace : null);
            var importProposalParameter = new ImportProposalParameters(expProTempPath, exportedProposalInfos);
            // Each import progress event advances both the import item and the overall proposal
            // copy item.
            Action<Task<ProgressUpdate>> importProgressUpdate = _ =>
                                                              {
                                                                  SetProgress(importProposalProgressDetailItemInfo, null);
                                                                  SetProgress(copyProposalsProgressDetailItemInfo, null);
                                                              };
            importProposalParameter.ProgressUpdate += importProgressUpdate;
            // Blocks until the import into the trip database has finished.
            SynchronousAsyncRunner.Run(async () => await _importExportService.ImportProposalsAsync(importProposalParameter));
            importProposalParameter.ProgressUpdate -= importProgressUpdate;
            SetProgressFinished(importProposalProgressDetailItemInfo, "TravelModeProcessStepImportingProposalDone");
            SetProgressFinished(copyProposalsProgressDetailItemInfo, "TravelModeProcessStepCopyProposalsDone");
        }

        var deleteTempFilesItem = finalizingItem?.FindInBreadth(item => item.Value.TaskId == TaskId.DeleteTempFiles);
        SetCountOfSteps(deleteTempFilesItem, 2);
        SetProgress(deleteTempFilesItem, "TravelModeProcessStepDeleteTempFiles");
        // The temp folder, including the export file, is deleted recursively only after the import
        // has read it.
        Directory.Delete(tempPath, true);
        SetProgressFinished(deleteTempFilesItem, "TravelModeProcessStepDeleteTempFilesDone");
        SetProgress(finalizingItem, null);

        // The credentials file lets the way back reach the local server and trip database (AsyncQuitTravelMode)
        var adaptConfigFilesItem = finalizingItem?.FindInBreadth(item => item.Value.TaskId == TaskId.AdaptConfigFiles);
        SetCountOfSteps(adaptConfigFilesItem, 2);
        SetProgress(adaptConfigFilesItem, "TravelModeProcessStepAdaptConfigFiles");
        // Integrated security is set when the local credentials use Windows authentication;
        // otherwise the user name and password are written. The database name is the trip
        // database.
        var favouriteConnection = new ConnectionFavourite
            {
                SqlServer = new ConnectionFavouriteSqlServer
                    {
                        ServerName = credentialsToLocalSqlServer.ServerName,
                        Authentication = new ConnectionFavouriteAuthentication
                            {
                                IntegratedSecurity = credentialsToLocalSqlServer.SqlServerAuthenticationMode == SqlServerAuthenticationMode.WindowsAuthentication,
                                Username = credentialsToLocalSqlServer.UserName,
                                PlainTextPassword = credentialsToLocalSqlServer.Password
                            }
                    },
                Database = new ConnectionFavouriteDatabase { DatabaseName = tripDbName }
            };
        // The XML file is written into the LbNet folder under the travel mode credentials file
        // name.
        new SerializeHelper.Serializer().SaveObjectToXml(favouriteConnection, SpecialFolderHelper.LbNet, TravelModeFileNames.TravelModeCredentialsFileName);
        SetProgressFinished(adaptConfigFilesItem, "TravelModeProcessStepAdaptConfigFilesDone");
        SetProgress(finalizingItem, null);

        // The switch is complete: the unfinished-switch mark is removed
        SqlChangeTrackingHandler.ClearLock(ProviderToTripDb, userId);

        var changedEventItem = finalizingItem?.FindInBreadth(item => item.Value.TaskId == TaskId.FireOnChangedToTravelModeEvent);
        SetCountOfSteps(changedEventItem, 2);
        SetProgress(changedEventItem, "TravelModeProcessStepFireOnChangedToTravelModeEvent");
        // Errors from the ChangedToTravelMode script are returned as a failed result, although the
        // database switch and file changes above are already done by then.
        scriptExecuteResult = _programEventService.ChangedToTravelMode(new ChangedToTravelModeArgs(argsEntityOfMasterDb, argsEntityOfTripDb), out var _);
        if (scriptExecuteResult.HasErrors)
            return new OperationResult(false, scriptExecuteResult.ErrorMessage);
        SetProgressFinished(changedEventItem, "TravelModeProcessStepFireOnChangedToTravelModeEventDone");
        SetProgressFinished(finalizingItem, null);

        // Writes all log lines kept in memory to the log file once more before reporting success.
        TravelModeLogger.SingletonInstance.Save();
        return new OperationResult { Successful = true };
    }
}
