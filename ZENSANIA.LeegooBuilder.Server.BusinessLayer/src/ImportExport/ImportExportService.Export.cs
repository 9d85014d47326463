/*
 * Writes one proposal and the data tied to it into a zip archive, as one part of the partial
 * ImportExportService. AddProposalToExport drives the flow: it loads the proposal and runs
 * CheckIfProposalCanBeExported. It then optionally locks the proposal and writes the project, the
 * proposal data, the configuration data, the complement tables and the OnExport script tables into
 * the archive. Every step logs into one shared ProposalExportResult, which is returned with both
 * Ok and Error results. The lock is released at the end of the normal path or else in the finally
 * block, which also disposes the context created for the proposal.
 */
using System.ComponentModel.DataAnnotations;
using System.IO.Compression;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Helper;
using ZENSANIA.LeegooBuilder.Server.DataAccess;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.SerializeHelper.Extensions;
using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport;

public partial class ImportExportService
{
    /// <summary>
    /// Errors raised after the proposal is found carry the partial ProposalExportResult as Value,
    /// so its info and log lines are kept. currentProposal and totalProposals are only passed on to
    /// the OnExport event as progress numbers, e.g. 3 and 10 for the third of ten proposals.
    /// </summary>
    private async Task<Result<ProposalExportResult>> AddProposalToExport(Guid internalProposalId,
        ExportProposalParameters parameters, ZipArchive archive, ExportResult exportResult, int currentProposal,
        int totalProposals)
    {
        var proposalExportResult = new ProposalExportResult();
        // A fresh context is created for each proposal. It is disposed in the finally block only
        // after the lock is cleared, because the unlock call uses this context.
        var entity = _dbFactory.Create();
        // Tracks whether the finally block still has to release the lock. It turns true only after
        // SetProposalLock has returned.
        var isLocked = false;
        try
        {
            // The proposal is loaded without tracking, so clearing StatusLK below changes only
            // this in-memory object and is never saved through this context.
            var proposal = await entity.Proposal.AsNoTracking().FirstOrDefaultAsync(x => x.InternalProposalID == internalProposalId);
            if (proposal is null)
                return new Error<ProposalExportResult>($"Proposal with ID {internalProposalId} not found.");
            
            // FolderName uses the visible ProposalID, while the archive entries below are written
            // under the InternalProposalID Guid. A null ProposalID gives just "Proposals/".
            proposalExportResult.ProposalInfo = new ExportedProposalInfo
            {
                ProposalID = proposal.ProposalID ?? null,
                InternalProposalID = proposal.InternalProposalID,
                InternalProjectID = proposal.InternalProjectID,
                FolderName = "Proposals/" + proposal.ProposalID,
                CustomerID = proposal.Company1ID,
                Created = proposal.CreationDate,
                CreatorID = proposal.CreatorID,
                Modified = proposal.ModifyDate,
                ModifierID = proposal.ModifierID,
                Title = proposal.Title
            };

            // The checks run before any lock is taken, so a refused proposal is neither locked nor
            // written.
            var checkResult = await CheckIfProposalCanBeExported(proposal, parameters, entity);
            if (!checkResult.Successful)
                return new Error<ProposalExportResult>(checkResult){Value = proposalExportResult};

            // The lock is set here after the checks and cleared near the end. An early return from
            // the complement-table or OnExport step, or an exception after this point, clears it
            // in the finally block.
            if (!parameters.ExceptionExport)
            {
                await SetProposalLock(internalProposalId, entity, proposalExportResult);
                isLocked = true;
            }

            // The proposal was read before locking, so clearing this field means the object handed
            // to ExportProposalData below carries no lock holder.
            proposal.StatusLK = null;
            
            // The project the proposal belongs to is written to the archive before the proposal's
            // own data.
            await ExportProject(archive, entity, proposal.InternalProjectID, exportResult, proposalExportResult, 0);
            
            // Every entry written through this helper lands under Proposals/{InternalProposalID}/,
            // and its log lines go into the same ProposalExportResult.
            var propZipHelper = new EntityToArchiveHelper(archive, entry => proposalExportResult.LogEntries.Add(entry), entity, $"Proposals/{proposal.InternalProposalID}/");
            await ExportProposalData(propZipHelper, entity, internalProposalId, proposal, proposalExportResult);

            // The query is kept unexecuted so it can be reused: first here to collect component
            // IDs, then in ExportConfigurationData to write the items themselves.
            var configItemsQuery = entity.ConfigurationItem.AsNoTracking().Where(x => x.InternalProposalID == internalProposalId);
            // configIds drives every component-keyed table export. If the proposal has no
            // configuration items, the list is empty and those filters match no rows.
            var configIds = await configItemsQuery.Select(x=>x.ComponentID).ToListAsync();
            
            await ExportConfigurationData(propZipHelper, entity, internalProposalId, configIds, configItemsQuery, proposalExportResult);

            // This step opens and disposes its own context rather than using entity.
            var complementTableExportResult = await ExportComplementTables(propZipHelper, internalProposalId, proposal.InternalProjectID, proposalExportResult);
            if (!complementTableExportResult.Successful)
                return new Error<ProposalExportResult>(complementTableExportResult){Value = proposalExportResult};

            // The script event runs last, once all table data is already in the archive.
            var onExportResult = await ExecuteOnExportEvent(entity, archive, internalProposalId, proposalExportResult, parameters, currentProposal, totalProposals);
            if (!onExportResult.Successful)
                return new Error<ProposalExportResult>(onExportResult){Value = proposalExportResult};
            
            // The proposal is unlocked here when every step before this has succeeded. Exception
            // exports never lock, so they never unlock either.
            if (!parameters.ExceptionExport) 
            {
                await SetProposalLock(internalProposalId, entity, proposalExportResult, false);
                isLocked = false;
            }
            
            return new Ok<ProposalExportResult>(value: proposalExportResult);
            
        }
        finally
        {
            // On the normal path isLocked is already false here, so the unlock runs only once.
            if (isLocked)
                await SetProposalLock(internalProposalId, entity, proposalExportResult, false);
            if (entity != null) await entity.DisposeAsync();
        }
    }
    /// <summary>
    /// Returns the first rule that fails, in this order: a lock held by another user, checked-out
    /// components under concurrent engineering, then data imported as a dummy. Exception exports
    /// and travel mode skip every check, including the dummy-data check.
    /// </summary>
    private async Task<Result> CheckIfProposalCanBeExported(Proposal proposal, ExportProposalParameters parameters, Entity entity)
    {
        if (parameters.ExceptionExport || parameters.IsUsingTravelmode) return new Ok();

        // A lock held by the current login user does not block the export; only a different holder
        // does.
        if (proposal.StatusLK != null && proposal.StatusLK != IdentityService.LoginUserID)
        {
            var lockingUser = await entity.LBUser.AsNoTracking().Where(x => x.UserID == proposal.StatusLK)
                .FirstOrDefaultAsync();
            return new Error($"Proposal is locked by user {lockingUser.FullName} ({lockingUser.LoginName}).");
        }

        if (_sysSettingsService.HasConcurrentEngineering())
        {
            // Only InternalProposalID is filled on the object passed to the validator. The
            // validator's out message is discarded in favour of a fixed text.
            if (!_serverValidator.ValidatePrerequisitesUseProposalBasedOnCheckoutStatus(new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal{InternalProposalID = proposal.InternalProposalID}, out _))
                return new Error("Proposal cannot be exported regarding concurrent engineering: There are components which are checked out.");
        }

        if (proposal.StatusFixed == StatusFixed.InvalidDataIncompatibility)
            return new Error("Proposal was imported with dummy data and cannot be exported!");

        return new Ok();
    }
    /// <summary>
    /// Runs the program-event ExportProposal hook and writes each DataTable it returns under
    /// Proposals/{id}/ScriptEvent/. Each table name is also recorded in
    /// ProposalInfo.OnExportScriptTables.
    /// </summary>
    private async Task<Result> ExecuteOnExportEvent(Entity entity, ZipArchive archive,
        Guid internalProposalId, ProposalExportResult exportResult, ExportProposalParameters parameters, int currentProposal, int totalProposals)
    {
        //execute onexport
        exportResult.Log("Executing OnExport script", LogEntry.LogType.Debug);
        // Exception exports skip the script entirely, so IsErrorReport below is always false
        // whenever it is reached.
        if (parameters.ExceptionExport)
            return new Ok();

        var scriptZipHelper = new EntityToArchiveHelper(archive, entry => exportResult.LogEntries.Add(entry), entity, $"Proposals/{internalProposalId}/ScriptEvent/");
        var exportScriptResult = _programEventService.ExportProposal(new ExportProposalArgs
        {
            IsErrorReport = parameters.ExceptionExport,
            ProposalId = internalProposalId,
            OnLog = exportResult.LogEntries.Add,
            ProposalNumber = currentProposal,
            ProposalNumberTotal = totalProposals
        });
        if (!exportScriptResult.Successful)
            return new Error(exportScriptResult);

        
        // A null result value, null export data or an empty table set adds nothing, and the method
        // still returns Ok.
        if (exportScriptResult.Value?.ExportData?.Tables is { Count: > 0 })
            foreach (System.Data.DataTable dataTable in exportScriptResult.Value.ExportData.Tables)
            {
                exportResult.ProposalInfo.OnExportScriptTables.Add(dataTable.TableName);
                // The entry name is the DataTable's name, and the table is converted to a
                // serializable form before it is written.
                await scriptZipHelper.AddEntryToZip(dataTable.TableName, dataTable.ToSerializableDataTable());
            }
        return new Ok();
    }
    /// <summary>
    /// Each SYS_COMPLEMENTTABLES row names a complement table and its link column, plus a related
    /// base table and that table's link column. The generated SQL selects complement rows whose
    /// link value appears in the related table's rows for this proposal or project. The method only
    /// ever returns Ok; failures surface as exceptions.
    /// </summary>
    private async Task<Result> ExportComplementTables(EntityToArchiveHelper propZipHelper, Guid proposalId, Guid? projectId, ProposalExportResult exportResult)
    {
        exportResult.Log("Exporting complement tables", LogEntry.LogType.Debug);

        // Uses its own context, which the finally block disposes.
        var entity = _dbFactory.Create();
        try
        {
            // Complement tables for all three related tables are loaded first. The export flag is
            // then filtered in memory.
            var complementTables = entity.SYS_COMPLEMENTTABLES.Where(x =>
                x.RELATEDTABLENAME == nameof(KONFIG_BASE) ||
                    x.RELATEDTABLENAME == nameof(KONFIG_BELEG) ||
                    x.RELATEDTABLENAME == nameof(KONFIG_PROJEKT))
                .ToList();

            // Only rows whose CONDUCTEXPORTIMPORTPROPOSAL equals 1 are exported; a null value
            // counts as 0 through GetValueOrDefault.
            foreach (SYS_COMPLEMENTTABLES complementTable in complementTables.Where(x => x.CONDUCTEXPORTIMPORTPROPOSAL.GetValueOrDefault() == 1))
            {
                // For example, a complement table named X becomes the entry
                // ComplementTables/ComplementTable_X inside the helper's proposal folder.
                string entryName = $"ComplementTables/ComplementTable_{complementTable.COMPLEMENTTABLENAME}";
                
                switch (complementTable.RELATEDTABLENAME)
                {
                    case nameof(KONFIG_BASE):
                        // KONFIG_BASE rows are matched by KONFIG_BELEG_ID, so this covers every
                        // configuration row of the proposal.
                        await propZipHelper.AddRawSqlSelectToZip(entryName,
                            $"SELECT * FROM {complementTable.COMPLEMENTTABLENAME} WHERE {complementTable.COMPLEMENTTABLELINKFIELDNAME} IN (SELECT {complementTable.RELATEDTABLELINKFIELDNAME} FROM KONFIG_BASE WHERE KONFIG_BELEG_ID = '{proposalId}')");
                        break;
                    case nameof(KONFIG_BELEG):
                        await propZipHelper.AddRawSqlSelectToZip(entryName,
                            $"SELECT * FROM {complementTable.COMPLEMENTTABLENAME} WHERE {complementTable.COMPLEMENTTABLELINKFIELDNAME} IN (SELECT {complementTable.RELATEDTABLELINKFIELDNAME} FROM KONFIG_BELEG WHERE KONFIG_BELEG_ID = '{proposalId}') ");
                        break;
                    case nameof(KONFIG_PROJEKT):
                        // Without a project ID there is nothing to link to, so a KONFIG_PROJEKT
                        // complement table writes no entry.
                        if (projectId!=null)
                            await propZipHelper.AddRawSqlSelectToZip(entryName,
                                $"SELECT * FROM {complementTable.COMPLEMENTTABLENAME} WHERE {complementTable.COMPLEMENTTABLELINKFIELDNAME} IN (SELECT {complementTable.RELATEDTABLELINKFIELDNAME} FROM KONFIG_PROJEKT WHERE KONFIG_PROJEKT_ID = '{projectId}') ");
                        break;
                }
            }
            return new Ok();
        }
        finally
        {
            if (entity != null) await entity.DisposeAsync();
        }
    }
    /// <summary>
    /// Calculation and material data are written by raw SQL keyed on the proposal. Then come the
    /// configuration items and each component-keyed table, filtered by configIds.
    /// </summary>
    private async Task ExportConfigurationData(EntityToArchiveHelper propZipHelper, Entity entity,
        Guid internalProposalId, List<Guid> configIds, IQueryable<ConfigurationItem> configItemsQuery, ProposalExportResult exportResult)
    {
        exportResult.Log("Exporting configuration and related data",LogEntry.LogType.Debug);
        await propZipHelper.AddRawSqlSelectToZip("CalculationData",
            $"SELECT * FROM KONFIG_CALCULATIONDATA WHERE KONFIG_BASE_ID IN (SELECT KONFIG_BASE_ID FROM KONFIG_BASE WHERE KONFIG_BELEG_ID = '{internalProposalId}')");
        await propZipHelper.AddRawSqlSelectToZip("MaterialData",
            $"SELECT * FROM KONFIG_MATERIALDATA WHERE KONFIG_BASE_ID IN (SELECT KONFIG_BASE_ID FROM KONFIG_BASE WHERE KONFIG_BELEG_ID = '{internalProposalId}')");
        await propZipHelper.AddEntityToZip($"ConfigurationItem", configItemsQuery);
        await propZipHelper.AddEntityToZip($"ComponentDictionaryEntry",
            entity.ComponentDictionaryEntry.AsNoTracking().Where(x => configIds.Any(y => y == x.ComponentID)));
        await propZipHelper.AddEntityToZip($"ConfigEntry",
            entity.ConfigEntry.AsNoTracking().Where(x => configIds.Any(y => y == x.ComponentID)));
        await propZipHelper.AddEntityToZip($"ComponentVarField",
            entity.ComponentVarField.AsNoTracking().Where(x => configIds.Any(y => y == x.ComponentID)));
        await propZipHelper.AddEntityToZip($"ComponentDocument",
            entity.ComponentDocument.AsNoTracking().Where(x => configIds.Any(y => y == x.ComponentID)));
        await propZipHelper.AddEntityToZip($"ComponentText",
            entity.ComponentText.AsNoTracking().Where(x => configIds.Any(y => y == x.ComponentID)));
        // This exports the Data navigation of each matching ComponentText, not the text rows
        // themselves, which were written just above.
        await propZipHelper.AddEntityToZip($"ComponentTextData",
            entity.ComponentText.AsNoTracking().Include(x => x.Data).Where(x => configIds.Contains(x.ComponentID))
                .Select(x => x.Data));
        // Takes protocol rows that reference either one of the configuration components or the
        // proposal itself.
        await propZipHelper.AddEntityToZip($"ConfigurationProtocol",
            entity.ConfigurationProtocol.AsNoTracking().Where(x => configIds.Any(y => y == x.ReferenceID) 
                                                                   || x.ReferenceID == internalProposalId));
        // No filter is applied: every row of this table goes into each proposal's export.
        await propZipHelper.AddEntityToZip($"ComponentCustomDefinitionItem",
            entity.ComponentCustomDefinitionItem.AsNoTracking());
        await propZipHelper.AddEntityToZip($"ComponentCustomDefinitionValueItem",
            entity.ComponentCustomDefinitionValueItem.AsNoTracking()
                .Where(x => configIds.Any(y => y == x.ComponentID)));
    }
    
}
