/*
 * Imports proposals and the projects they depend on from an AES-encrypted zip export into the
 * database. ImportProposalsAsync opens the file or the caller's stream, decrypts it, and reads the
 * export information. It then imports projects in descending Depth order, and proposals after
 * them, reporting progress and collecting one result per item. Each project is written through its
 * own database context and transaction. The two private table helpers read DataTables from a
 * proposal's folder in the archive: one bulk-copies complement table rows, the other feeds script
 * tables to the OnImport program event.
 */
using System.Data;
using System.IO.Compression;
using System.Security.Cryptography;
using Autofac;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ImportExport;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using static ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings.StaticData;
using static ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings.StaticData;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Helper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Model;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.EntityFrameworkCore;
using ExportInformation = ZENSANIA.LeegooBuilder.Common.CommonTypes.ImportExport.ExportInformation;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport;

public partial class ImportExportService : ServiceBase, IImportExportService
{
    /// <summary>
    /// Returns an Error early when input is missing, the customer ID is missing, the key can't be
    /// fetched, the export information can't be read, the export holds no proposals, or a project
    /// import fails. A failed proposal import does not stop the loop; it is only recorded in
    /// ImportedProposalResults.
    /// </summary>
    public async Task<Result<ImportProposalReturnParameter>> ImportProposalsAsync(ImportProposalParameters parameters)
    {
        var returnParameter = new ImportProposalReturnParameter();
        var logEntries = new List<LogEntry>();
        // The parameter wins; otherwise AppSettings.CustomerId is used if it parses as a GUID,
        // else the value stays null and the import is refused below.
        var customerId = parameters.CustomerID ?? 
            (Guid.TryParse(AppSettings.CustomerId, out var customerIdAppsettings) ?
                customerIdAppsettings : 
                (Guid?)null);
        var aes = Aes.Create();

        logEntries.Add(new(LogEntry.LogType.Information, "Starting import process"));

        if (parameters.ExportFilePath == null && parameters.Stream == null)
            return new Error<ImportProposalReturnParameter>("No file path or stream provided");
        if (parameters.Stream == null && parameters.ExportFilePath == null)
            return new Error<ImportProposalReturnParameter>("No file path provided");

        // The existence check only runs when no stream was given, because the path is then the
        // only source.
        if (parameters.Stream == null && !File.Exists(parameters.ExportFilePath))
            return new Error<ImportProposalReturnParameter>("File does not exist");

        if (!customerId.HasValue)
            return new Error<ImportProposalReturnParameter>("No customer ID provided (Parameter or AppSettings)");

        logEntries.Add(new(LogEntry.LogType.Information, "Opening import zip archive"));
        // When both a path and a stream are set, the path is used. The await using disposes
        // whichever stream is chosen at method exit, including a stream the caller passed in.
        await using var stream = parameters.ExportFilePath != null ?
            new FileStream(parameters.ExportFilePath, FileMode.Open) :
            parameters.Stream;

        // Get key for decryption
        var ivAndKey = await GetKeyForArchive();
        if (!ivAndKey.Successful)
            return new Error<ImportProposalReturnParameter>(ivAndKey);

        // The archive is read through this decrypting stream. The key comes from GetKeyForArchive
        // and the IV is the base64-decoded AppSettings.ExportIvKey, matching
        // Aes.CreateDecryptor(key, iv).
        var cryptoStream = new CryptoStream(
                stream!,
                aes.CreateDecryptor(
                    ivAndKey.Value!,
                    Convert.FromBase64String(AppSettings.ExportIvKey)),
                CryptoStreamMode.Read);

        var archive = new ZipArchive(
            cryptoStream,
            ZipArchiveMode.Read);

        //Get Export Information
        var exportResult = await ExtractExportInformationAsync(archive, logEntries);
        if (!exportResult.Successful)
            return new Error<ImportProposalReturnParameter>(exportResult);

        //Extract Data and Import    
        ExportInformation exportInfo = exportResult.Value!;

        // An export without proposals is rejected, while one without projects only gets a warning
        // in the log.
        if (!exportInfo.ExportedProposals.HasItems())
            return new Error<ImportProposalReturnParameter>("No proposals found in the import file");

        if (!exportInfo.ExportedProjects.HasItems())
            logEntries.Add(new(LogEntry.LogType.Warning, "No projects found in the import file"));

        // Sort Projects
        // Projects must be inserted before the proposals, as they are dependent on the projects
        var projectCount = exportInfo.ExportedProjects.Count;
        var currentProjectCount = 0;
        // Deeper projects are imported first; for example, depths 0, 2, 1 are processed as 2, 1,
        // 0.
        foreach (var projectInfo in exportInfo.ExportedProjects.OrderByDescending(x => x.Depth))
        {
            currentProjectCount++;

            // Integer percentage of projects done: with 3 projects the updates read 33, 66 and
            // 100. With no projects the loop body never runs, so projectCount is never a divisor.
            parameters.ProgressUpdate?.Invoke(Task.FromResult(new ProgressUpdate((100 * currentProjectCount) / projectCount, $"Importing project {currentProjectCount} of {projectCount}")));
            var projectImportResult = await ExtractAndImportProjectAsync(projectInfo, archive, logEntries, returnParameter);
            returnParameter.ImportedProjectResults.Add(projectImportResult);

            // The first failed project aborts the whole import. Projects already committed in
            // earlier iterations stay in the database, because each one used its own transaction.
            if (!projectImportResult.Result.Successful)
                return new Error<ImportProposalReturnParameter>(projectImportResult.Result);
        }

        // Import Proposals
        var proposalCount = exportInfo.ExportedProposals.Count;
        var currentProposalCount = 0;
        foreach (var proposalInfo in exportInfo.ExportedProposals)
        {
            //Its not worth continuing with the import if the proposal is failed
            if (proposalInfo.Failed) continue;

            currentProposalCount++;

            parameters.ProgressUpdate?.Invoke(Task.FromResult(new ProgressUpdate((100 * currentProposalCount) / proposalCount, $"Importing proposal {currentProposalCount} of {proposalCount}")));
            var proposalImportResult = await ExtractAndImportProposalAsync(proposalInfo, archive, parameters, returnParameter);          
            returnParameter.ImportedProposalResults.Add(proposalImportResult);
        }

        logEntries.Add(new(LogEntry.LogType.Information, "Completed import process"));
        returnParameter.LogEntries = logEntries;

        // The archive reads through cryptoStream, so it is disposed first.
        archive.Dispose();
        await cryptoStream.DisposeAsync();
        return new Ok<ImportProposalReturnParameter>(returnParameter);
    }

    /// <summary>
    /// Builds a DataSet from the tables listed in OnExportScriptTables, read from
    /// Proposals/{InternalProposalID}/ScriptEvent/. It then raises the ImportProposal program event
    /// with that data and the appendix change ID lists. With no script tables, ImportData stays
    /// null and the event is still raised; a table that can't be read returns an Error before the
    /// event fires.
    /// </summary>
    private async Task<Result> ExecuteOnImportScriptTablesAsync(
        ExportedProposalInfo exportedProposalInfo,
        Entity entity,
        ZipArchive archive,
        List<LogEntry> logEntries,
        AppendixCreationInfo? appendixCreationInfo
    )
    {
        LogEntryHelpers.Log(logEntries, "Executing OnImport Script");
        DataSet? importDataSet = null;

        if (exportedProposalInfo.OnExportScriptTables.HasItems())
        {
            var scriptZipHelper = new ArchiveToEntityHelper(
                archive,
                logEntries.Add,
                entity,
                $"Proposals/{exportedProposalInfo.InternalProposalID}/ScriptEvent/");

            importDataSet = new DataSet();

            foreach (var tableName in exportedProposalInfo.OnExportScriptTables!)
            {
                // A null table name is requested as an empty string.
                var tableResult = await scriptZipHelper.GetDataTableFromZip(tableName ?? "", true);

                if (!tableResult.Successful)
                    return new Error(tableResult);

                importDataSet.Tables.Add(tableResult.Value);
            }
        }

        var onImportEvent = new ImportProposalArgs
        {
            ImportData = importDataSet,
            ConfigurationItemChanges = appendixCreationInfo?.ConfigurationItemIDs,
            ComponentTextChanges = appendixCreationInfo?.ComponentTextIDs,
            ProposalDocumentItemChanges = appendixCreationInfo?.ProposalDocumentItemIDs,
            NewProposalId = appendixCreationInfo?.NewProposalID,
            OnLog = logEntries.Add
        };

        // A failed event result is written to the log and passed back as an Error.
        var result = _programEventService.ImportProposal(onImportEvent);
        if (!result.Successful)
        {
            LogEntryHelpers.Log(logEntries, "OnImport script was not successful: " + result.ShortMessage + " " + result.DetailedMessage);
            return new Error(result);
        }

        return new Ok();
    }


    /// <summary>
    /// Loads complement table configurations tied to KONFIG_BASE, KONFIG_BELEG or KONFIG_PROJEKT.
    /// For each one flagged for both proposal export/import and appendix, it reads
    /// ComplementTable_{name} from Proposals/{InternalProposalID}/ComplementTables and bulk-copies
    /// the rows into the table of that name. The first read or copy failure returns an Error.
    /// </summary>
    private async Task<Result> ExtractAndImportComplementTablesAsync(
        ExportedProposalInfo exportedProposalInfo,
        Entity entity,
        ZipArchive archive,
        List<LogEntry> logEntries,
        AppendixCreationInfo? appendixInfo
    )
    {
        LogEntryHelpers.Log(logEntries, "Restoring complement table data");

        var complementTableHelper = new ArchiveToEntityHelper(
            archive,
            logEntries.Add,
            entity,
            $"Proposals/{exportedProposalInfo.InternalProposalID}/ComplementTables");

        // Walk through all complement tables that are configured
        var complementTables = await entity.SYS_COMPLEMENTTABLES
            .Where(x => x.RELATEDTABLENAME == "KONFIG_BASE" || x.RELATEDTABLENAME == "KONFIG_BELEG" || x.RELATEDTABLENAME == "KONFIG_PROJEKT")
            .ToListAsync();

        // A null CONDUCTEXPORTIMPORTPROPOSAL counts as 0, so only tables explicitly flagged with 1
        // take part.
        foreach (var complementTable in complementTables.Where(x => x.CONDUCTEXPORTIMPORTPROPOSAL.GetValueOrDefault() == 1))
        {
            //Assure that the table is one of the proposal tables
            if (complementTable.RELATEDTABLENAME == "KONFIG_BASE" | complementTable.RELATEDTABLENAME == "KONFIG_BELEG" | complementTable.RELATEDTABLENAME == "KONFIG_PROJEKT")
            {
                // A null CONDUCTAPPENDIXTOPROPOSAL also counts as 0, so such tables are skipped
                // here.
                if (complementTable.CONDUCTAPPENDIXTOPROPOSAL.GetValueOrDefault() == 1)
                {
                    LogEntryHelpers.Log(logEntries, "Restoring data from complement table " + complementTable.COMPLEMENTTABLENAME);

                    var dataResult = await complementTableHelper.GetDataTableFromZip($"ComplementTable_{complementTable.COMPLEMENTTABLENAME}", true);

                    if (!dataResult.Successful)
                        return new Error(dataResult);

                    // A missing or empty table is skipped without an error.
                    if (dataResult.Value == null || dataResult.Value.Rows.Count == 0)
                        continue;

                    var dt = dataResult.Value;

                    // With appendix info present, the DataTable goes through
                    // AppendixCreationHelper.ComplementTable before it is written.
                    if (appendixInfo != null)
                        AppendixCreationHelper.ComplementTable(dt, appendixInfo, complementTable);



                    // SqlBulkCopy built from a connection string opens its own connection, so
                    // these inserts are not part of any EF transaction. Tables copied earlier
                    // remain even if a later one fails. No column mappings are set, so columns are
                    // matched by position and the DataTable must follow the destination's column
                    // order.
                    using (var sqlCopy = new SqlBulkCopy(DataRepository.Provider.ConnectionString))
                    {
                        sqlCopy.DestinationTableName = complementTable.COMPLEMENTTABLENAME;
                        try
                        {
                            await sqlCopy.WriteToServerAsync(dt);
                        }
                        catch (Exception ex)
                        {
                            // The exception is turned into an Error that carries the detailed
                            // message and an ExceptionDto.
                            return new Error(
                                $"Error while restoring complementtable {complementTable.COMPLEMENTTABLENAME}:\n" +
                                $"{new EntityExceptionHelper().GetDetailedExceptionMessage(ex)}\n\n")
                            {
                                ExceptionDto = new(ex)
                            };
                        }
                    }
                }
            }
        }

        return new Ok();
    }




    /// <summary>
    /// Imports one exported project from Projects/{InternalProjectID} using a fresh context and
    /// transaction. A project whose internal ID or project ID already exists is skipped: nothing is
    /// inserted and it is not added to ImportedProjects. The first failing insert returns an error
    /// result, leaving the transaction uncommitted.
    /// </summary>
    private async Task<ProjectImportResult> ExtractAndImportProjectAsync(
        ExportedProjectInfo exportedProjectInfo,
        ZipArchive archive,
        List<LogEntry> logEntries,
        ImportProposalReturnParameter returnParameter)
    {
        ProjectImportResult projectImportResult = new()
        {
            ProjectInfo = exportedProjectInfo
        };

        await using var entity = _dbFactory.Create();
        // Every insert helper receives this transaction. The finally block disposes it on every
        // path, and disposing a relational transaction that was never committed rolls it back.
        var transaction = await entity.Database.BeginTransactionAsync();

        try
        {
            projectImportResult.Log($"Starting WriteProject process for project ID: {exportedProjectInfo.ProjectID}");

            // AsNoTracking keeps this existence check from attaching entities to the context that
            // the inserts below use.
            if (
                await entity.Project
                    .AsNoTracking()
                    .AnyAsync(p => (p.InternalProjectID == exportedProjectInfo.InternalProjectID) || (p.ProjectID == exportedProjectInfo.ProjectID))
            )
            {
                projectImportResult.Log(
                    $"Project with ID {exportedProjectInfo.ProjectID} already exists, skipping");
                return projectImportResult;
            }

            var projArchiveHelper =
                new ArchiveToEntityHelper(archive, logEntries.Add, entity, $"Projects/{exportedProjectInfo.InternalProjectID}");


            // Company and person rows are inserted before the Project row, and project data and
            // custom values after it. Any failure returns through LogError.
            var result = await ExtractAndInsertList<CompanyItem>(
                nameof(CompanyItem),
                entity.CompanyItem,
                projArchiveHelper,
                logEntries,
                entity,
                transaction);
            if (!result.Successful)
                return projectImportResult.LogError(result);

            result = await ExtractAndInsertList<CompanyCustomValues>(
                nameof(CompanyCustomValues),
                entity.CompanyCustomValues,
                projArchiveHelper,
                logEntries,
                entity,
                transaction);
            if (!result.Successful)
                return projectImportResult.LogError(result);

            result = await ExtractAndInsertList<PersonItem>(
                nameof(PersonItem),
                entity.PersonItem,
                projArchiveHelper,
                logEntries,
                entity,
                transaction);
            if (!result.Successful)
                return projectImportResult.LogError(result);


            // Project is a single row, so it uses ExtractAndInsert rather than the list variant.
            result = await ExtractAndInsert<Project>(
                nameof(Project),
                entity.Project,
                projArchiveHelper,
                logEntries,
                entity,
                transaction);

            if (!result.Successful)
                return projectImportResult.LogError(result);



            result = await ExtractAndInsertList<ProjectData>(
                nameof(ProjectData),
                entity.ProjectData,
                projArchiveHelper,
                logEntries,
                entity,
                transaction);
            if (!result.Successful)
                return projectImportResult.LogError(result);

            result = await ExtractAndInsertList<ProjectCustomValues>(
                nameof(ProjectCustomValues),
                entity.ProjectCustomValues,
                projArchiveHelper,
                logEntries,
                entity,
                transaction);
            if (!result.Successful)
                return projectImportResult.LogError(result);

            // The project is recorded as imported here, before the commit-or-rollback decision
            // below.
            returnParameter.ImportedProjects.Add(exportedProjectInfo);
            projectImportResult.Log(message: $"Inserted project with ID {exportedProjectInfo.ProjectID}");

            // Commits only when none of projectImportResult's own log entries is a warning or an
            // error. A null LogEntries makes the comparison false, so the work is rolled back.
            if (projectImportResult.LogEntries?.All(x => x.Type != LogEntry.LogType.Warning && x.Type != LogEntry.LogType.Error) == true)
            {
                await transaction.CommitAsync();
                projectImportResult.Log("Transaction committed");
            }
            else
            {
                await transaction.RollbackAsync();
                projectImportResult.Log("Rolling back transaction due to errors", LogEntry.LogType.Warning);
            }

            return projectImportResult;
        }
        finally
        {
            // Runs for the early returns too, so an uncommitted transaction never outlives the
            // method.
            await transaction.DisposeAsync();
        }
    }
}
