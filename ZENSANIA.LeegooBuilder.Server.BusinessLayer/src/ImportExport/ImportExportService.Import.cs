/*
 * Restores one exported proposal from a zip archive into the database.
 * ExtractAndImportProposalAsync first applies the duplicate choice the request holds for this
 * proposal: skip it, delete the existing one first, or import it as an appendix under a new ID. It
 * then opens a context and a transaction and inserts the proposal row and its related tables one
 * after another. Each table is read from the proposal's folder in the archive through one shared
 * ArchiveToEntityHelper, and single entities go through ExtractAndInsert, which bulk inserts into
 * that same transaction. The transaction commits only when the collected log holds no Error or
 * Fatal entry, and only committed proposals are added to the return parameter.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.EntityHelpers;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Dialogs.ImportExport;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Helper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Model;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.Entities;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;

using System.IO.Compression;

using Z.BulkOperations;

using static ZENSANIA.DataTransfer.DTO.Common.LogEntry;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport;

public partial class ImportExportService
{
    /// <summary>
    /// Returns importResult in most cases, including a skip, an already existing proposal and a
    /// rollback. A caller can tell that the proposal was stored only from it being added to
    /// returnParameter.ImportedProposals.
    /// </summary>
    private async Task<ProposalImportResult> ExtractAndImportProposalAsync(ExportedProposalInfo exportedProposalInfo, ZipArchive archive, ImportProposalParameters parameters, ImportProposalReturnParameter returnParameter)
    {
        // Collects the log entries of every step below, and the commit decision reads this log.
        var importResult = new ProposalImportResult { ProposalInfo = exportedProposalInfo };

        // Null when the request gives no list or the proposal has no entry in it. It then goes
        // through the normal import path with no skip, delete or appendix handling.
        var duplicateAction = parameters.ExportedProposalInfos?.FirstOrDefault(x => x.InternalProposalID == exportedProposalInfo.InternalProposalID)?.DuplicateAction;

        // A skip returns before any database work, with this one log entry, and the proposal is
        // not added to ImportedProposals.
        if (duplicateAction == ImportProposalDuplicateDialogAction.Skip)
        {
            importResult.Log($"Skipping proposal with ID {exportedProposalInfo.ProposalID} as per user request", LogType.Information);
            return importResult;
        }

        // Both overwrite variants delete the existing proposal before the transaction below is
        // opened, so the delete is not part of it and a later rollback does not restore the
        // deleted proposal.
        if (duplicateAction is ImportProposalDuplicateDialogAction.Overwrite or ImportProposalDuplicateDialogAction.OverwriteNoCheck)
        {
            importResult.Log($"Deleting existing proposal with ID {exportedProposalInfo.ProposalID} as per user request", LogType.Information);

            var res = _proposalService.DeleteProposal(exportedProposalInfo.ProposalID, _lbUsersService, _companiesAndPersonsService, _scriptingService, out var msg);
            if (!res)
            {
                importResult.Log($"Error while deleting project with ID {exportedProposalInfo.ProposalID}: {msg}", LogType.Error);
                // Returns a failed result carrying the delete message before any context or
                // transaction is created.
                return new ProposalImportResult(false, msg);
            }
        }

        importResult.Log($"Starting WriteProject process for proposal ID: {exportedProposalInfo.ProposalID}",
                            LogType.Information);

        // The context is disposed at the end of the method, after the finally block below has
        // already disposed the transaction.
        await using var context = _dbFactory.Create();

        var transaction = await context.Database.BeginTransactionAsync();

        try
        {
            AppendixCreationInfo appendixInfo = null;
            if (duplicateAction == ImportProposalDuplicateDialogAction.Appendix)
            {
                // One new GUID from the repository becomes the appendix's proposal ID, and
                // appendixInfo is then passed to most of the steps below.
                appendixInfo = new AppendixCreationInfo(DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(1).First());
                importResult.Log($"Creating new appendix for project ID {exportedProposalInfo.ProposalID} with InternalID {appendixInfo.NewProposalID}",
                                    LogType.Information);
            }

            // Checked against the archived internal ID, also when an appendix ID was created
            // above. A match returns before anything is inserted, and the finally block then
            // disposes the unused transaction.
            if (await context.Proposal.AsNoTracking().AnyAsync(p => p.InternalProjectID == exportedProposalInfo.InternalProposalID))
            {
                importResult.Log($"Proposal with ID {exportedProposalInfo.ProposalID} already exists, skipping",
                                    LogType.Information);
                return importResult;
            }

            // Scopes every archive read for this proposal to the folder
            // Proposals/{InternalProposalID}. The helper logs through importResult.LogEntries.Add,
            // so its entries also count toward the commit check further down.
            var propArchiveHelper = new ArchiveToEntityHelper(archive, importResult.LogEntries.Add, context,
                $"Proposals/{exportedProposalInfo.InternalProposalID}");

            // The proposal row goes first and on its own through ExtractAndInsert, while the later
            // tables are inserted as lists.
            var insertOperationResult = await ExtractAndInsert<Proposal>(nameof(Proposal), context.Proposal, propArchiveHelper, importResult.LogEntries, context, transaction, appendixInfo);
            if (!insertOperationResult.Successful)
            {
                importResult.LogError(insertOperationResult);
            }

            // insertOperationResult carries the chain's state. Once one step fails, each later
            // block is skipped because each one tests it, and the failure is passed to LogError on
            // the result.
            if (insertOperationResult.Successful)
            {
                insertOperationResult = await ExtractAndInsertList<FavoriteProposal>(nameof(FavoriteProposal), context.FavoriteProposal,
                                                                                        propArchiveHelper, importResult.LogEntries, context, transaction, appendixInfo);
                if (!insertOperationResult.Successful)
                {
                    importResult.LogError(insertOperationResult);
                }
            }

            if (insertOperationResult.Successful)
            {
                // CompanyItem, CompanyCustomValues and PersonItem are the only steps called
                // without appendixInfo, so they get no appendix data even when an appendix is
                // created.
                insertOperationResult = await ExtractAndInsertList<CompanyItem>(nameof(CompanyItem), context.CompanyItem, propArchiveHelper,
                                                                                                        importResult.LogEntries, context, transaction);
                if (!insertOperationResult.Successful)
                {
                    importResult.LogError(insertOperationResult);
                }
            }

            if (insertOperationResult.Successful)
            {
                insertOperationResult = await ExtractAndInsertList<CompanyCustomValues>(nameof(CompanyCustomValues), context.CompanyCustomValues,
                                                                                        propArchiveHelper, importResult.LogEntries, context, transaction);
                if (!insertOperationResult.Successful)
                {
                    importResult.LogError(insertOperationResult);
                }
            }

            if (insertOperationResult.Successful)
            {
                insertOperationResult = await ExtractAndInsertList<PersonItem>(nameof(PersonItem), context.PersonItem, propArchiveHelper,
                                                                                          importResult.LogEntries, context, transaction);
                if (!insertOperationResult.Successful)
                {
                    importResult.LogError(insertOperationResult);
                }
            }


            if (insertOperationResult.Successful)
            {
                insertOperationResult = await ExtractAndInsertList<ProposalCustomValues>(nameof(ProposalCustomValues), context.ProposalCustomValues,
                                                                                        propArchiveHelper, importResult.LogEntries, context, transaction, appendixInfo);
                if (!insertOperationResult.Successful)
                {
                    importResult.LogError(insertOperationResult);
                }
            }

            if (insertOperationResult.Successful)
            {
                insertOperationResult = await ExtractAndInsertList<ProposalText>(nameof(ProposalText), context.ProposalText, propArchiveHelper,
                                                                                  importResult.LogEntries, context, transaction, appendixInfo);
                if (!insertOperationResult.Successful)
                {
                    importResult.LogError(insertOperationResult);
                }
            }

            if (insertOperationResult.Successful)
            {
                insertOperationResult = await ExtractAndInsertList<ProposalDocument>(nameof(ProposalDocument), context.ProposalDocument, propArchiveHelper,
                                                                                  importResult.LogEntries, context, transaction, appendixInfo);
                if (!insertOperationResult.Successful)
                {
                    importResult.LogError(insertOperationResult);
                }
            }

            if (insertOperationResult.Successful)
            {
                insertOperationResult = await ExtractAndInsertList<ProposalDocumentData>(nameof(ProposalDocumentData), context.ProposalDocumentData,
                                                                                          propArchiveHelper, importResult.LogEntries, context, transaction, appendixInfo);
                if (!insertOperationResult.Successful)
                {
                    importResult.LogError(insertOperationResult);
                }
            }

            if (insertOperationResult.Successful)
            {
                insertOperationResult = await ExtractAndInsertList<ConfigurationItem>(nameof(ConfigurationItem), context.ConfigurationItem, propArchiveHelper,
                                                                                        importResult.LogEntries, context, transaction, appendixInfo);
                if (!insertOperationResult.Successful)
                {
                    importResult.LogError(insertOperationResult);
                }
            }

            if (insertOperationResult.Successful)
            {
                insertOperationResult = await ExtractAndInsertList<LocalAttribute>(nameof(LocalAttribute), context.LocalAttribute, propArchiveHelper,
                                                                                       importResult.LogEntries, context, transaction, appendixInfo);
                if (!insertOperationResult.Successful)
                {
                    importResult.LogError(insertOperationResult);
                }
            }

            if (insertOperationResult.Successful)
            {
                insertOperationResult = await ExtractAndInsertList<GlobalAttribute>(nameof(GlobalAttribute), context.GlobalAttribute, propArchiveHelper,
                                                                                        importResult.LogEntries, context, transaction, appendixInfo);
                if (!insertOperationResult.Successful)
                {
                    importResult.LogError(insertOperationResult);
                }
            }

            if (insertOperationResult.Successful)
            {
                insertOperationResult = await ExtractAndInsertList<ComponentDictionaryEntry>(nameof(ComponentDictionaryEntry), context.ComponentDictionaryEntry,
                                                                                                propArchiveHelper, importResult.LogEntries, context, transaction, appendixInfo);
                if (!insertOperationResult.Successful)
                {
                    importResult.LogError(insertOperationResult);
                }
            }

            if (insertOperationResult.Successful)
            {
                insertOperationResult = await ExtractAndInsertList<ConfigEntry>(nameof(ConfigEntry), context.ConfigEntry, propArchiveHelper,
                                                                                   importResult.LogEntries, context, transaction, appendixInfo);
                if (!insertOperationResult.Successful)
                {
                    importResult.LogError(insertOperationResult);
                }
            }

            if (insertOperationResult.Successful)
            {
                insertOperationResult = await ExtractAndInsertList<ComponentVarField>(nameof(ComponentVarField), context.ComponentVarField, propArchiveHelper,
                                                                                  importResult.LogEntries, context, transaction, appendixInfo);
                if (!insertOperationResult.Successful)
                {
                    importResult.LogError(insertOperationResult);
                }
            }

            if (insertOperationResult.Successful)
            {
                insertOperationResult = await ExtractAndInsertList<ComponentText>(nameof(ComponentText), context.ComponentText, propArchiveHelper,
                                                                                    importResult.LogEntries, context, transaction, appendixInfo);
                if (!insertOperationResult.Successful)
                {
                    importResult.LogError(insertOperationResult);
                }
            }

            if (insertOperationResult.Successful)
            {
                insertOperationResult = await ExtractAndInsertList<ComponentTextData>(nameof(ComponentTextData), context.ComponentTextData, propArchiveHelper,
                                                                                   importResult.LogEntries, context, transaction, appendixInfo);
                if (!insertOperationResult.Successful)
                {
                    importResult.LogError(insertOperationResult);
                }
            }

            if (insertOperationResult.Successful)
            {
                insertOperationResult = await ExtractAndInsertList<ComponentDocument>(nameof(ComponentDocument), context.ComponentDocument, propArchiveHelper,
                                                                                   importResult.LogEntries, context, transaction, appendixInfo);
                if (!insertOperationResult.Successful)
                {
                    importResult.LogError(insertOperationResult);
                }
            }

            if (insertOperationResult.Successful)
            {
                // These two tables are named by a raw table name instead of a DbSet, and the calls
                // take neither the log list nor the context.
                insertOperationResult = await ExtractAndInsertRaw("CalculationData", "KONFIG_CALCULATIONDATA", propArchiveHelper,
                    transaction, appendixInfo);
                if (!insertOperationResult.Successful)
                {
                    importResult.LogError(insertOperationResult);
                }
            }

            if (insertOperationResult.Successful)
            {
                insertOperationResult = await ExtractAndInsertRaw("MaterialData", "KONFIG_MATERIALDATA", propArchiveHelper,
                    transaction, appendixInfo);
                if (!insertOperationResult.Successful)
                {
                    importResult.LogError(insertOperationResult);
                }
            }

            if (insertOperationResult.Successful)
            {
                insertOperationResult = await ExtractAndInsertList<ComponentCustomDefinitionValueItem>(nameof(ComponentCustomDefinitionValueItem), context.ComponentCustomDefinitionValueItem,
                                                                                  propArchiveHelper, importResult.LogEntries, context, transaction, appendixInfo);
                if (!insertOperationResult.Successful)
                {
                    importResult.LogError(insertOperationResult);
                }
            }

            if (insertOperationResult.Successful)
            {
                // Complement tables are read straight from the archive for this proposal. On
                // failure the method returns at once, skipping the commit, and the finally block
                // disposes the transaction uncommitted.
                insertOperationResult = await ExtractAndImportComplementTablesAsync(exportedProposalInfo, context, archive, importResult.LogEntries, appendixInfo);
                if (!insertOperationResult.Successful)
                {
                    importResult.Log($"Error while restoring complement tables: {insertOperationResult.ShortMessage} {insertOperationResult.DetailedMessage}", LogType.Error);
                    return importResult.LogError(insertOperationResult);
                }
            }

            // Records the commit outcome separately, because the steps after this point run
            // whether the transaction committed or rolled back.
            var committed = false;
            // Commits only if no entry is Error or Fatal, including entries the helper added. For
            // example, a log holding only Trace and Information entries commits, while one Error
            // entry anywhere rolls back. An empty list commits because All is true, and a null
            // list rolls back because null == true is false.
            if (importResult.LogEntries?.All(x => x.Type is not (LogType.Error or LogType.Fatal)) == true)
            {
                await transaction.CommitAsync();
                committed = true;
                importResult.Log($"Transaction committed", LogType.Information);
            }
            else
            {
                await transaction.RollbackAsync();
                importResult.Log($"Rolling back transaction due to errors", LogType.Error);
            }

            // Runs once the transaction has ended either way, and is gated by the last step's
            // result rather than by committed.
            if (insertOperationResult.Successful)
            {
                insertOperationResult = await ExecuteOnImportScriptTablesAsync(exportedProposalInfo, context, archive, importResult.LogEntries, appendixInfo);
                if (!insertOperationResult.Successful)
                {
                    importResult.Log($"Error while executing OnImport script: {insertOperationResult.ShortMessage} {insertOperationResult.DetailedMessage}", LogType.Error);
                    return importResult.LogError(insertOperationResult);
                }
            }

            // Writes the appendix ID back into the shared info object, so the entry added to
            // ImportedProposals carries the new ID instead of the archived one.
            if (appendixInfo != null)
            {
                exportedProposalInfo.InternalProposalID = appendixInfo.NewProposalID;
            }

            // A rolled-back import still returns importResult with its error log, but it is not
            // reported as imported.
            if (committed)
            {
                returnParameter.ImportedProposals.Add(exportedProposalInfo);
            }

            return importResult;
        }
        finally
        {
            // Runs on every exit after the transaction began, including the early returns.
            // Disposing a transaction that was not committed rolls it back.
            await transaction.DisposeAsync();
        }
    }

    /// <summary>
    /// Reads one entity of type T from the archive and inserts it inside the caller's transaction.
    /// A failed read or insert becomes a failed Result. A null entity yields a successful Ok, so a
    /// missing entry does not stop the caller's chain. The entity parameter is used only by the
    /// appendix rewrite.
    /// </summary>
    private async Task<Result> ExtractAndInsert<T>(string name, DbSet<T> dbSet, ArchiveToEntityHelper helper, List<LogEntry> onLog, Entity entity, IDbContextTransaction transaction, AppendixCreationInfo appendixInfo = null) where T : class
    {
        onLog.Add(new LogEntry(LogType.Trace, $"Extracting {name} from archive"));
        // name serves both as the archive entry to read and as the label in the log messages.
        var typeRes = await helper.GetEntityFromZip<T>(name, true);
        if (!typeRes.Successful)
        {
            return new Error(typeRes, null);
        }

        if (typeRes.Value == null)
        {
            return new Ok($"Nothing to insert");
        }

        // Falls wir einen Anhang erstellen, ändern wir vorher die Projekt ID
        if (appendixInfo != null && typeRes.Value is Proposal proposal)
        {
            // Only a Proposal is rewritten here, and entities of any other T are inserted
            // unchanged even when appendixInfo is set.
            AppendixCreationHelper.Proposal(proposal, appendixInfo, entity, _programEventService);
        }

        try
        {
            onLog.Add(new LogEntry(LogType.Trace, $"Inserting {name} into database"));
            // The one entity is wrapped in an array because the bulk API takes a collection. The
            // keep-identity flags store the key values read from the archive instead of letting
            // the database generate new ones. Passing the underlying DbTransaction makes the
            // insert part of the caller's transaction, so a rollback there also removes this row.
            await dbSet.BulkInsertAsync([typeRes.Value], new BulkOperationOptions<T>
            {
                InsertKeepIdentity = true,
                MergeKeepIdentity = true,
                SynchronizeKeepidentity = true,
                Transaction = transaction.GetDbTransaction()
            });
        }
        catch (Exception e)
        {
            // The exception is turned into a failed Result instead of being thrown, so the caller
            // sees the failure and skips its later steps.
            return new Error(e, false);
        }

        return new Ok();
    }
}
