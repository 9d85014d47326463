/*
 * Ends travel mode by bringing a user from the trip database back to the master database. Master
 * credentials come from the trip database. Before anything is changed, the master's host, name and
 * id are checked against values stored there. Full-access proposals are exported to a temp file,
 * the trip database's dynamic data is cleared, the connection is switched to the master, and the
 * exported proposals are imported there. After that, temp files, the credentials file and the
 * connection file are cleaned up. Script events fire before and after this work, progress is
 * reported through a tree of detail items, and any exception comes back as an error result.
 */
using System.Diagnostics;
using System.Reflection;
using ZENSANIA.BasicHelpers.Extensions; //do not remove
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.EntityHelpers;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Dialogs.ImportExport;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.TravelMode;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DynamicEntities;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Scipting;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.SerializeHelper;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode;

public partial class TravelModeService : ServiceBase, ITravelModeService
{
    /// <summary>
    /// Runs every step synchronously and in a fixed order. The export runs before SwitchDatabase
    /// and the import runs after it. When progressDetailsInfo is null, every detail-item lookup
    /// below yields null through the ?. operator, and that null is what the progress helpers
    /// receive.
    /// </summary>
    public OperationResult AsyncQuitTravelMode(TravelModeProposalCandidates proposalCandidates, TravelModeProgressDetailsInfo? progressDetailsInfo = null, TravelModeProblems? travelModeProblems = null)
    {
        // Log entries are written all through the method, but Save is only reached at the end of
        // the normal path; early returns and caught exceptions skip it.
        TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, null, "AsyncQuitTravelMode()");

        try
        {
            // The thread manager starts with a cap of 80; the cap is set to 1 before both the
            // export and the import.
            const int maxRunningThreadsFileOperations_80 = 80;
            TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, null, "Create TravelModeThreadManager()", maxRunningThreadsFileOperations_80);
            var txManager_80 = new TravelModeThreadManager(maxRunningThreadsFileOperations_80);

            // Searches the whole detail-item tree for the Initializing task; the later sub-task
            // lookups search under this item.
            var initializingTaskDetailItemInfo = progressDetailsInfo?.DetailItems.FindInBreadth(item => item.Value.TaskId == TaskId.Initializing);
            SetCountOfSteps(initializingTaskDetailItemInfo, 3);
            SetProgress(initializingTaskDetailItemInfo, nameof(Strings.TravelModeProcessStepInitializing));

            // Only when no trip-database provider exists yet is the connection rebuilt from the
            // credentials file in the LbNet folder.
            if (ProviderToTripDb is null)
            {
                // Deserializes the saved connection favourite from XML; the out value is
                // discarded.
                var favouriteConnection = new SerializeHelper.Deserializer().OpenFromXml<ConnectionFavourite>(SpecialFolderHelper.LbNet, TravelModeFileNames.TravelModeCredentialsFileName, out var _);
                // IntegratedSecurity selects Windows authentication; otherwise SQL Server
                // authentication with the stored user name and password is used.
                var credentials = new SqlCredentials
                    {
                        DatabaseName = favouriteConnection.Database.DatabaseName,
                        ServerName = favouriteConnection.SqlServer.ServerName,
                        SqlServerAuthenticationMode = favouriteConnection.SqlServer.Authentication.IntegratedSecurity
                            ? SqlServerAuthenticationMode.WindowsAuthentication
                            : SqlServerAuthenticationMode.SqlServerAuthentication,
                        UserName = favouriteConnection.SqlServer.Authentication.Username,
                        Password = favouriteConnection.SqlServer.Authentication.PlainTextPassword
                    };
                // Connects to the local server first and only then to the trip database, using the
                // same credentials.
                ConnectToLocalSqlServer(credentials.ServerName, credentials.SqlServerAuthenticationMode, credentials.UserName, credentials.Password, false);
                ConnectToLocalSqlServerTribDb(credentials);
            }

            // ConnectToMasterDb
            // Needs to be done, before SwitchToMasterDb is called. Otherwise, the connection cannot be established because of shared databases on the local SQL server
            TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, null, "ConnectToMasterDb()");

            // The master's database name, host and encrypted credentials are read from the trip
            // database, not from the credentials file, so they must have been recorded there when
            // travel mode began.
            var travelModeCredentials = new SqlCredentials();
            travelModeCredentials.DatabaseName = SqlChangeTrackingHandler.LoadMasterDatabaseName(ProviderToTripDb!);
            travelModeCredentials.ServerName = SqlChangeTrackingHandler.LoadMasterDatabaseHostName(ProviderToTripDb!);

            SqlChangeTrackingHandler.LoadCryptedCredentials(ProviderToTripDb!, out var sqlServerAuthenticationMode, out var userName, out var password);
            travelModeCredentials.SqlServerAuthenticationMode = sqlServerAuthenticationMode;
            travelModeCredentials.UserName = userName;
            travelModeCredentials.Password = password;

            // Clears the master provider before connecting; the checks below read
            // ProviderToMasterDb after this call.
            ProviderToMasterDb = null;
            ConnectToMasterDbWhileInTravelMode(travelModeCredentials);

            var checkPrerequisitsForReturningFromTravelModeTaskDetailItemInfo = initializingTaskDetailItemInfo?.FindInBreadth(item => item.Value.TaskId == TaskId.CheckPrerequisits_4);
            SetCountOfSteps(checkPrerequisitsForReturningFromTravelModeTaskDetailItemInfo, 2);
            SetProgress(checkPrerequisitsForReturningFromTravelModeTaskDetailItemInfo, nameof(Strings.TravelModeProcessStepCheckingPrerequisits));

            // check some things before return from travel mode
            TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.CheckPrerequisits_4, "CheckPrerequisitsForReturningFromTravelMode()...");
            {
                // Name, host and id are read from the database actually reached, so they can be
                // compared with what the trip database expects.
                var masterDbName = SqlChangeTrackingHandler.GetDatabaseName(ProviderToMasterDb);
                var masterDbHostName = SqlChangeTrackingHandler.GetDatabaseHostName(ProviderToMasterDb);
                var masterDbId = SqlChangeTrackingHandler.GetDatabaseId(ProviderToMasterDb);

                // The master id that the trip database recorded.
                var requiredMasterDbId = SqlChangeTrackingHandler.LoadMasterDatabaseId(ProviderToTripDb);

                // The checks run in order (host, then name, then id), and the IsNullOrEmpty guards
                // keep the first mismatch. Host is compared with invariant culture, name with
                // current culture, both ignoring case.
                var operationResultErrorMessage = string.Empty;
                if (!masterDbHostName.Equals(travelModeCredentials.ServerName, StringComparison.InvariantCultureIgnoreCase))
                    operationResultErrorMessage = nameof(Strings.MasterDatabaseHostNotReachable);
                if (string.IsNullOrEmpty(operationResultErrorMessage) && !masterDbName.Equals(travelModeCredentials.DatabaseName, StringComparison.CurrentCultureIgnoreCase))
                    operationResultErrorMessage = nameof(Strings.MasterDatabaseNotFoundReachable);
                if (string.IsNullOrEmpty(operationResultErrorMessage) && masterDbId != requiredMasterDbId)
                    operationResultErrorMessage = nameof(Strings.MasterDatabaseHasDifferentId);
                // Any mismatch returns before data is deleted or switched. For example, matching
                // host and name but a different id sets MasterDatabaseHasDifferentId, while the
                // returned result carries MasterDatabaseNotReachable.
                if (!string.IsNullOrEmpty(operationResultErrorMessage))
                    return new OperationResult(false, nameof(Strings.MasterDatabaseNotReachable));
            }
            TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.CheckPrerequisits_4, "CheckPrerequisitsForReturningFromTravelMode() -> Finished");
            SetProgressFinished(checkPrerequisitsForReturningFromTravelModeTaskDetailItemInfo, nameof(Strings.TravelModeProcessStepCheckingPrerequisitsDone));

            SetProgress(initializingTaskDetailItemInfo, null);

            var fireOnReturningFromTravelModeEventTaskDetailItemInfo = initializingTaskDetailItemInfo?.FindInBreadth(item => item.Value.TaskId == TaskId.FireOnReturningFromTravelModeEvent);
            SetCountOfSteps(fireOnReturningFromTravelModeEventTaskDetailItemInfo, 2);
            SetProgress(fireOnReturningFromTravelModeEventTaskDetailItemInfo, nameof(Strings.TravelModeProcessStepFireOnReturningFromTravelModeEvent));
            TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.FireOnReturningFromTravelModeEvent, "FireOnReturningFromTravelModeEvent()...");

            // Everything from the events to the cleanup needs both providers. If either is null,
            // control goes straight to Save and a successful result.
            if (ProviderToMasterDb is not null && ProviderToTripDb is not null)
            {
                // One dynamic entity per connection. The same two objects are passed to the
                // returning event here and to the returned event at the end.
                var argsEntityOfMasterDb = new DynamicEntityBase(IdentityService, true, ProviderToMasterDb.ConnectionString);
                var argsEntityOfTripDb = new DynamicEntityBase(IdentityService, true, ProviderToTripDb.ConnectionString);
                // Fires the scripted returning event. If the script reports errors, the method
                // returns before any proposal, table or file is touched.
                var scriptExecuteResult = _programEventService.ReturningFromTravelMode(new ReturningFromTravelModeArgs(argsEntityOfMasterDb, argsEntityOfTripDb), out var _);
                if (scriptExecuteResult.HasErrors)
                    return new OperationResult(false, scriptExecuteResult.ErrorMessage);
                // Duration.Seconds is the seconds component of the TimeSpan, not its total. A run
                // of 2 s 45 ms logs "2.045 s".
                TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.FireOnReturningFromTravelModeEvent, "FireOnReturningFromTravelModeEvent() -> Finished", $"Computing Time [{scriptExecuteResult.Duration.Seconds}.{scriptExecuteResult.Duration.Milliseconds:000} s]");
                SetProgressFinished(fireOnReturningFromTravelModeEventTaskDetailItemInfo, nameof(Strings.TravelModeProcessStepFireOnReturningFromTravelModeEventDone));
                SetProgress(initializingTaskDetailItemInfo, null); // to hide progress bar

                SetProgressFinished(initializingTaskDetailItemInfo, nameof(Strings.TravelModeProcessStepInitializing));
                // Filled by the export and read by the import after the switch; it stays empty
                // when nothing is exported.
                var exportedProposalInfos = new List<ExportedProposalInfo>();

                // Copy proposals
                {
                    // The temp folder is created if missing and its files are deleted, so no
                    // earlier export file can be picked up.
                    var tempPath = Path.Combine(SpecialFolderHelper.LbNet, @"temp\TravelMode"); 
                    if (!Directory.Exists(tempPath)) Directory.CreateDirectory(tempPath);
                    new DirectoryInfo(tempPath).GetFiles().ToList().ForEach(fileInfo => fileInfo.Delete());

                    // Only proposals with full access are exported and later imported.
                    if(proposalCandidates.FullAccess.Any())
                    {
                        var copyProposalsProgressDetailItemInfo = progressDetailsInfo?.DetailItems.FindInBreadth(item => item.Value.TaskId == TaskId.CopyProposals);
                        var exportProposalProgressDetailItemInfo = copyProposalsProgressDetailItemInfo?.FindInBreadth(item => item.Value.TaskId == TaskId.ExportProposal);
                        var numberOfTasks = proposalCandidates.FullAccess.Count;
                        // The copy item gets two steps per proposal, one for exporting and one for
                        // importing, while the export item gets one. With 3 proposals, that is 6
                        // and 3 steps.
                        SetCountOfSteps(copyProposalsProgressDetailItemInfo, numberOfTasks * 2);
                        SetCountOfSteps(exportProposalProgressDetailItemInfo, numberOfTasks);
                        SetProgress(copyProposalsProgressDetailItemInfo, nameof(Strings.TravelModeProcessStepCopyProposals));
                        SetProgress(exportProposalProgressDetailItemInfo, nameof(Strings.TravelModeProcessStepExportProposal));
                        txManager_80.MaxRunningThreads = 1;
                        if (proposalCandidates.FullAccess.HasItems())
                        {
                            // export proposal
                            var expProTempPath = Path.Combine(tempPath, "LeegooProposalExport.lbpex");
                            // Removes any file already at the export path before exporting.
                            if (File.Exists(expProTempPath)) File.Delete(expProTempPath);

                            // The travel mode flag, the selected proposal ids and the target file
                            // go to the import/export service.
                            var exportParameters = new ExportProposalParameters
                            {
                                IsUsingTravelmode = true,
                                ProposalIds = proposalCandidates.FullAccess.Select(pc => pc.InternalProposalId).ToList(),
                                ExportFilePath = expProTempPath,
                            };
                            // The handler ignores the update payload; each update just advances
                            // the export item. It is detached again after the run.
                            Action<Task<ProgressUpdate>> exportProgressUpdate = progress => SetProgress(exportProposalProgressDetailItemInfo, null);
                            exportParameters.ProgressUpdate += exportProgressUpdate;
                            Result<ExportResult>? exportProposalsResult = null;
                            // Blocks until the asynchronous export completes; the result is
                            // captured through the closure.
                            SynchronousAsyncRunner.Run(async () => exportProposalsResult = await _importExportService.ExportProposalAsync(exportParameters));
                            
                            // If no result is returned, the list stays empty and the import block
                            // below is skipped.
                            if (exportProposalsResult is not null)
                                exportedProposalInfos = exportProposalsResult.Value.ProposalExportResults.Select(prr => prr.ProposalInfo).ToList();
                            exportParameters.ProgressUpdate -= exportProgressUpdate;
                        }

                        TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.ExportProposal, "ExportProposal(),...) -> finished");
                        SetProgressFinished(exportProposalProgressDetailItemInfo, nameof(Strings.TravelModeProcessStepExportingProposalDone));
                    }

                    // The travelling item gets six steps. The method calls SetProgress on it once
                    // here and once after each of the five sub-tasks that follow.
                    var travelModeTaskDetailItemInfo = progressDetailsInfo?.DetailItems.FindInBreadth(item => item.Value.TaskId == TaskId.Travelling);
                    SetCountOfSteps(travelModeTaskDetailItemInfo, 6);
                    SetProgress(travelModeTaskDetailItemInfo, nameof(Strings.TravelModeProcessStepFinalizing));

                    // Deletion of dynamic data
                    var deleteDynamicDataTaskDetailItemInfo = travelModeTaskDetailItemInfo?.FindInBreadth(item => item.Value.TaskId == TaskId.DeleteDynamicData);
                    SetCountOfSteps(deleteDynamicDataTaskDetailItemInfo, 2);
                    SetProgress(deleteDynamicDataTaskDetailItemInfo, nameof(Strings.TravelModeProcessStepDeleteDynamicData));
                    TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.DeleteDynamicData, "DeleteDynamicData()...");
                    // Runs on the trip database before the switch. KONFIG_PROJEKT has all rows
                    // deleted and KONFIG_PROTOKOLL is truncated.
                    SqlDatabaseManager.DeleteAllDataInTable(ProviderToTripDb, "KONFIG_PROJEKT");
                    SqlDatabaseManager.TruncateTable(ProviderToTripDb, "KONFIG_PROTOKOLL");
                    TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.DeleteDynamicData, "DeleteDynamicData() -> finished");
                    SetProgress(deleteDynamicDataTaskDetailItemInfo, nameof(Strings.TravelModeProcessStepDeleteDynamicDataDone));
                    SetProgress(travelModeTaskDetailItemInfo, null);

                    // Switch to masterdb
                    var switchToMasterDbTaskDetailItemInfo = travelModeTaskDetailItemInfo?.FindInBreadth(item => item.Value.TaskId == TaskId.SwitchToMasterDb);
                    SetCountOfSteps(switchToMasterDbTaskDetailItemInfo, 2);
                    SetProgress(switchToMasterDbTaskDetailItemInfo, nameof(Strings.TravelModeProcessStepSwitchToMasterTripDb));
                    TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.SwitchToMasterDb, "SwitchToMasterDb()...", $"{travelModeCredentials.DatabaseName}@{travelModeCredentials.ServerName}");
                    // Switches to the master using the credentials checked above. The user reset,
                    // the import and the relic removal come after this call.
                    SwitchDatabase(travelModeCredentials);
                    TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.SwitchToMasterDb, "SwitchToMasterDb() -> finished");
                    SetProgress(switchToMasterDbTaskDetailItemInfo, nameof(Strings.TravelModeProcessStepSwitchToLocalMasterDbDone));
                    SetProgress(travelModeTaskDetailItemInfo, null);

                    // Reset of traveling
                    var lbUser = CurrentLBUser;
                    // An empty Traveling value is saved back through the users service.
                    lbUser.Traveling = string.Empty;
                    _lbUsersService.SaveLBUser(lbUser);

                    // Imports only if the export produced proposal infos.
                    if (exportedProposalInfos != null && exportedProposalInfos.HasItems())
                    {
                        var copyProposalsProgressDetailItemInfo = progressDetailsInfo?.DetailItems.FindInBreadth(item => item.Value.TaskId == TaskId.CopyProposals);
                        var importProposalProgressDetailItemInfo = copyProposalsProgressDetailItemInfo?.FindInBreadth(item => item.Value.TaskId == TaskId.ImportProposal);
                        SetCountOfSteps(importProposalProgressDetailItemInfo, exportedProposalInfos.Count);
                        SetProgress(copyProposalsProgressDetailItemInfo, nameof(Strings.TravelModeProcessStepCopyProposals));
                        SetProgress(importProposalProgressDetailItemInfo, nameof(Strings.TravelModeProcessStepImportProposal));
                        // The import also runs with the thread cap at 1.
                        txManager_80.MaxRunningThreads = 1;

                        // Same file name as the export target, so the import reads the file just
                        // written.
                        var importedExportFilePath = Path.Combine(tempPath, "LeegooProposalExport.lbpex");

                        // The import parameters carry both the file and the exported infos, whose
                        // DuplicateAction is set below.
                        var importProposalParameter = new ImportProposalParameters(importedExportFilePath, exportedProposalInfos);
                        // Deferred query of the exported ids; it is evaluated inside the database
                        // query below.
                        var proposalIdsToBeChecked = exportedProposalInfos.Select(x => x.InternalProposalID);
                        var existingProposalIdsOnMasterDb = new List<Guid>();
                        // One query collects which of the exported proposals already exist; the
                        // context is disposed right after.
                        using (var entityContext = _dbFactory.Create())
                            existingProposalIdsOnMasterDb
                                .AddRange(entityContext.Proposal.Where(x => proposalIdsToBeChecked.Contains(x.InternalProposalID)).Select(x => x.InternalProposalID));
                        // New proposals get no duplicate action, existing ones get Replace. For
                        // example, if A and B are exported and the master already has B, A gets
                        // null and B gets Replace.
                        exportedProposalInfos.ForEach(proposal =>
                                                      {
                                                          proposal.DuplicateAction = !existingProposalIdsOnMasterDb.Contains(proposal.InternalProposalID)
                                                              ? null
                                                              : ImportProposalDuplicateDialogAction.Replace;
                                                      });

                        // The stopwatch only feeds the elapsed time in the failure log.
                        var sw = Stopwatch.StartNew();
                        try
                        {
                            // Each import update advances both the import item and the parent copy
                            // item.
                            Action<Task<ProgressUpdate>> importProgressUpdate = _ =>
                                                                      {
                                                                          SetProgress(importProposalProgressDetailItemInfo, null);
                                                                          SetProgress(copyProposalsProgressDetailItemInfo, null);
                                                                      };
                            importProposalParameter.ProgressUpdate += importProgressUpdate;

                            // Blocks until the asynchronous import completes.
                            SynchronousAsyncRunner.Run(async () => await _importExportService.ImportProposalsAsync(importProposalParameter));
                            // Only reached on success; on an exception the handler stays attached
                            // while the error propagates.
                            importProposalParameter.ProgressUpdate -= importProgressUpdate;
                        }
                        catch (Exception exc)
                        {
                            // Logs the failure and rethrows. The outer catch then turns the
                            // exception into an Error result, after the database switch and user
                            // reset have already happened.
                            TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Error, TaskId.ImportProposal, "ImportProposals(...,...) -> failed", $"elapsed={sw.Elapsed}", exc.Message);
                            throw;
                        }

                        // Marks the import and then the whole copy item as finished.
                        SetProgressFinished(importProposalProgressDetailItemInfo, nameof(Strings.TravelModeProcessStepImportingProposalDone));

                        SetProgressFinished(copyProposalsProgressDetailItemInfo, nameof(Strings.TravelModeProcessStepCopyProposalsDone));
                    }

                    // Runs on the master whether or not an import happened. When no login user id
                    // is available, Guid.Empty is passed.
                    SqlDatabaseManager.RemoveAllTravelModeRelicts(ProviderToMasterDb, IdentityService.LoginUserID ?? Guid.Empty);

                    // Delete temp files
                    var deleteTempFilesTaskDetailItemInfo = travelModeTaskDetailItemInfo?.FindInBreadth(item => item.Value.TaskId == TaskId.DeleteTempFiles);
                    SetCountOfSteps(deleteTempFilesTaskDetailItemInfo, 2);
                    SetProgress(deleteTempFilesTaskDetailItemInfo, nameof(Strings.TravelModeProcessStepDeleteTempFiles));
                    TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.DeleteTempFiles, "delete temp files...)");
                    // Deletes the files and then the temp folder itself, recursively.
                    new DirectoryInfo(tempPath).GetFiles().ToList().ForEach(fileInfo => fileInfo.Delete());
                    Directory.Delete(tempPath, true);
                    new List<string>
                        {
                            // The project and proposal detail files in LbNet are removed if they
                            // exist.
                            Path.Combine(SpecialFolderHelper.LbNet, TravelModeFileNames.TravelModeProjectDetailsFileName),
                            Path.Combine(SpecialFolderHelper.LbNet, TravelModeFileNames.TravelModeProposalDetailsFileName),
                        }
                        .ForEach(fileName =>
                                 {
                                     // The existence check avoids touching files that are not
                                     // there.
                                     if (File.Exists(fileName)) File.Delete(fileName);
                                 });
                    TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.DeleteTempFiles, "delete temp files -> finished");
                    SetProgress(deleteTempFilesTaskDetailItemInfo, nameof(Strings.TravelModeProcessStepDeleteTempFilesDone));
                    SetProgress(travelModeTaskDetailItemInfo, null);

                    // Adopting config files
                    // Delete Credentials file
                    // Move the actual connections.json file into the exe.folder
                    var adaptConfigFilesTaskDetailItemInfo = travelModeTaskDetailItemInfo?.FindInBreadth(item => item.Value.TaskId == TaskId.AdaptConfigFiles);
                    SetCountOfSteps(adaptConfigFilesTaskDetailItemInfo, 2);
                    SetProgress(adaptConfigFilesTaskDetailItemInfo, nameof(Strings.TravelModeProcessStepAdaptConfigFiles));
                    TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.AdaptConfigFiles, "adapting config files...)");
                    // Removes the credentials file. That is the file read when ProviderToTripDb is
                    // null, so a later call in that state cannot rebuild the trip connection from
                    // it.
                    var credsFilePath = Path.Combine(SpecialFolderHelper.LbNet, TravelModeFileNames.TravelModeCredentialsFileName);
                    if (File.Exists(credsFilePath))
                        File.Delete(credsFilePath);
                    // connections.json is looked up next to the executing assembly. If no
                    // directory can be derived, the path is built from an empty string.
                    var currentConnectionsFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty, "connections.json");
                    // A ".json2" file beside connections.json, if present, replaces it: the
                    // current file is deleted and the .json2 file is moved into its place.
                    var newConnectionsFilePath = Path.ChangeExtension(currentConnectionsFilePath, ".json2");
                    if (File.Exists(newConnectionsFilePath))
                    {
                        // A failure here, for example when the folder cannot be written to, is
                        // only logged, and the method continues.
                        try
                        {
                            if (File.Exists(currentConnectionsFilePath)) File.Delete(currentConnectionsFilePath);
                            File.Move(newConnectionsFilePath, currentConnectionsFilePath);
                        }
                        catch (Exception e)
                        {
                            TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.AdaptConfigFiles, $"Unable to write to '{Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)}': {e.Message}");
                        }
                    }

                    TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.AdaptConfigFiles, "adapting config files -> finished");
                    SetProgress(adaptConfigFilesTaskDetailItemInfo, nameof(Strings.TravelModeProcessStepAdaptConfigFilesDone));
                    SetProgress(travelModeTaskDetailItemInfo, null);

                    // The returned event fires after all data, user and file changes.
                    var fireOnReturnedFromTravelModeEventTaskDetailItemInfo = travelModeTaskDetailItemInfo?.FindInBreadth(item => item.Value.TaskId == TaskId.FireOnReturnedFromTravelModeEvent);
                    SetCountOfSteps(fireOnReturnedFromTravelModeEventTaskDetailItemInfo, 2);
                    SetProgress(fireOnReturnedFromTravelModeEventTaskDetailItemInfo, nameof(Strings.TravelModeProcessStepFireOnReturnedFromTravelModeEvent));
                    TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.FireOnReturnedFromTravelModeEvent, "FireOnReturnedFromTravelModeEvent()...", ProviderToMasterDb.ProviderInvariantName);
                    // Reuses the result variable and the entity objects from the returning event.
                    // Errors return a failure even though the switch and cleanup are already done.
                    scriptExecuteResult = _programEventService.ReturnedFromTravelMode(new ReturnedFromTravelModeArgs(argsEntityOfMasterDb, argsEntityOfTripDb), out var _);
                    if (scriptExecuteResult.HasErrors)
                        return new OperationResult(false, scriptExecuteResult.ErrorMessage);
                    TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.FireOnReturnedFromTravelModeEvent, "FireOnReturnedFromTravelModeEvent() -> Finished", $"Computing Time [{scriptExecuteResult.Duration.Seconds}.{scriptExecuteResult.Duration.Milliseconds:000} s]");
                    SetProgress(fireOnReturnedFromTravelModeEventTaskDetailItemInfo, nameof(Strings.TravelModeProcessStepFireOnReturnedFromTravelModeEventDone));
                    SetProgress(travelModeTaskDetailItemInfo, null);
                }
            }

            // Persists the log; only paths that reach the end do this.
            TravelModeLogger.SingletonInstance.Save();
            // Successful is also returned when the provider check skipped all of the work.
            return new OperationResult {Successful = true};
        }
        catch (Exception generalException)
        {
            // Every exception, including a rethrown import failure, is wrapped in an Error and
            // returned as the method's result instead of propagating.
            return new Error(generalException, false);
        }
    }
}
