/*
 * Writes a project chain and a proposal's related rows into a zip archive, switches a proposal's
 * lock, and derives the key used for archives. ExportProject writes one project's rows under its
 * own folder, records a result for it, and then calls itself for the parent project with depth
 * raised by one. ExportProposalData writes the proposal and its dependent tables through a helper
 * the caller builds, so the caller chooses the target folder and log. SetProposalLock changes only
 * the StatusLK column. GetKeyForArchive turns a customer GUID, taken from settings or optionally
 * from the database, into key bytes.
 */
using System.IO.Compression;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Helper;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport;

public partial class ImportExportService : ServiceBase, IImportExportService
{
    private async Task ExportProject(ZipArchive archive, Entity entity, Guid? projectID, ExportResult exportResult,
        ProposalExportResult proposalExportResult, int depth = 0)
    {
        // Skips a project already in the results. The result is added before recursing to the
        // parent, so this check also ends recursion if a parent chain leads back to a project
        // already exported.
        if (exportResult.ProjectExportResults.Any(x => x.ProjectInfo.InternalProjectID == projectID))
        {
            return;
        }

        ProjectExportResult projectExportResult = new ProjectExportResult();

        // Log entries raised while writing go to this project's result, and every entry is placed
        // under the Projects/{projectID}/ folder.
        EntityToArchiveHelper projZipHelper = new EntityToArchiveHelper(
                archive,
                (entry) => projectExportResult.LogEntries.Add(entry),
                entity,
                $"Projects/{projectID}/"
            );

        // First throws if no project has this ID, so a dangling ParentID stops the export at that
        // point.
        Project project = entity.Project.AsQueryable().AsNoTracking().First(x => x.InternalProjectID == projectID);
        await projZipHelper.AddEntryToZip(nameof(Project), project);
        await projZipHelper.AddEntityToZip(nameof(ProjectData), entity.ProjectData.AsQueryable().AsNoTracking()
            .Where(x => x.InternalProjectID == projectID));
        proposalExportResult.Log($"Exporting project {project.ProjectID} depth {depth}.");
        // Depth is 0 for the project passed in first and grows by one per parent step, so the
        // parent of that project is 1 and its grandparent is 2.
        projectExportResult.ProjectInfo = new ExportedProjectInfo()
        {
            ProjectID = project.ProjectID,
            InternalProjectID = project.InternalProjectID,
            FolderName = $"Projects/{projectID}/",
            Created = project.CreateDate,
            CreatorID = project.CreatorID,
            Modified = project.ModifyDate,
            ModifierID = project.ModifierID,
            Depth = depth,
        };
        await projZipHelper.AddEntityToZip(nameof(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectCustomValues),
            entity.ProjectCustomValues.AsQueryable().AsNoTracking().Where(x => x.InternalProjectID == projectID));
        // Not filtered by project, so each exported project in the chain writes the full
        // definitions table into its own folder.
        await projZipHelper.AddEntityToZip(nameof(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectCustomDefinitions),
            entity.ProjectCustomDefinitions.AsQueryable().AsNoTracking());
        // Only the project's two company slots are checked, and only companies with
        // IsInterestedParty equal to 1 are written, together with their custom values and persons.
        List<Guid?> companyIds = [project.Company1ID, project.Company2ID];
        List<CompanyItem> interestedParties = await entity.CompanyItem.Where(x =>
            companyIds.Contains(x.InternalCompanyID) && x.IsInterestedParty == 1).ToListAsync();
        // When no company matches, no company, custom-value or person entries are written for this
        // project.
        if (interestedParties.HasItems())
        {
            await projZipHelper.AddEntryToZip(nameof(CompanyItem), interestedParties);
            await projZipHelper.AddEntityToZip(nameof(CompanyCustomValues),
                entity.CompanyCustomValues.AsQueryable().AsNoTracking().Where(x => interestedParties.Select(y => y.InternalCompanyID).Contains(x.InternalCompanyID)));
            await projZipHelper.AddEntityToZip(nameof(PersonItem), entity.PersonItem
                .AsQueryable().AsNoTracking()
                .Where(x => interestedParties.Select(y => y.InternalCompanyID).Any(y => y == x.InternalCompanyID)));
        }

        // Added before the parent is exported, which the check at the top of this method relies
        // on.
        exportResult.ProjectExportResults.Add(projectExportResult);

        if (project.ParentID.HasValue)
        {
            await ExportProject(archive, entity, project.ParentID.Value, exportResult, proposalExportResult, depth + 1);
        }
    }

    /// <summary>
    /// The proposal entity is passed in already loaded and is written as given, while its dependent
    /// rows are queried here by internalProposalId.
    /// </summary>
    private async Task ExportProposalData(
        EntityToArchiveHelper propZipHelper,
        Entity entity,
        Guid internalProposalId,
        Proposal proposal,
        ProposalExportResult exportResult
    )
    {
        exportResult.Log("Exporting proposal and related data");
        await propZipHelper.AddEntryToZip(nameof(Proposal), proposal);
        await propZipHelper.AddEntityToZip(nameof(ProposalData), entity.ProposalData.AsQueryable().AsNoTracking()
            .Where(x => x.InternalProposalID == internalProposalId));
        await propZipHelper.AddEntityToZip(nameof(FavoriteProposal), entity.FavoriteProposal.AsQueryable()
            .AsNoTracking()
            .Where(x => x.InternalProposalID == internalProposalId));
        await propZipHelper.AddEntityToZip(nameof(ProposalCustomValues), entity.ProposalCustomValues.AsQueryable()
            .AsNoTracking()
            .Where(x => x.InternalProposalID == proposal.InternalProposalID));
        await propZipHelper.AddEntityToZip(nameof(ProposalText), entity.ProposalText.AsQueryable().AsNoTracking()
            .Where(x => x.InternalProposalID == internalProposalId));
        // Document rows are written here and their Data navigation is written separately below as
        // ProposalDocumentData.
        await propZipHelper.AddEntityToZip(nameof(ProposalDocument), entity.ProposalDocument.AsQueryable()
            .AsNoTracking()
            .Where(x => x.ProposalID == internalProposalId));
        // Documents without Data are filtered out, so only documents that have data contribute
        // entries.
        await propZipHelper.AddEntityToZip(nameof(ProposalDocumentData), entity.ProposalDocument.AsQueryable()
            .AsNoTracking().Include(x => x.Data)
            .Where(x => x.Data != null && x.ProposalID == internalProposalId).Select(x => x.Data));
        // Proposals carry four company slots, where projects carry two. The same interested-party
        // rule applies.
        List<Guid?> companyIds = [proposal.Company1ID, proposal.Company2ID, proposal.Company3ID, proposal.Company4ID];
        List<CompanyItem> interestedParties = await entity.CompanyItem.Where(x =>
            companyIds.Contains(x.InternalCompanyID) && x.IsInterestedParty == 1).ToListAsync();
        if (interestedParties.HasItems())
        {
            await propZipHelper.AddEntryToZip(nameof(CompanyItem), interestedParties);
            await propZipHelper.AddEntityToZip(nameof(CompanyCustomValues), entity.CompanyCustomValues.AsQueryable()
                .AsNoTracking()
                .Where(x => interestedParties.Select(y => y.InternalCompanyID).Contains(x.InternalCompanyID)));
            await propZipHelper.AddEntityToZip(nameof(PersonItem), entity.PersonItem
                .AsQueryable().AsNoTracking()
                .Where(x => interestedParties.Select(y => y.InternalCompanyID).Any(y => y == x.InternalCompanyID)));
        }

        // Global and local attributes of the proposal are written last.
        await propZipHelper.AddEntityToZip(nameof(GlobalAttribute), entity.GlobalAttribute.AsQueryable().AsNoTracking()
            .Where(x => x.InternalProposalID == internalProposalId));
        await propZipHelper.AddEntityToZip(nameof(LocalAttribute), entity.LocalAttribute.AsQueryable().AsNoTracking()
            .Where(x => x.InternalProposalID == internalProposalId));
    }

    /// <summary>
    /// Locking stores the current login user ID in StatusLK, and unlocking stores null.
    /// </summary>
    private async Task SetProposalLock(Guid internalProposalId, Entity entity, ProposalExportResult exportResult, bool locked = true)
    {
        exportResult.Log("Setting lock status of proposal to " + (locked ? "locked" : "unlocked") + ".");
        // A stub holding only the key is attached instead of loading the row. Marking just
        // StatusLK as modified makes SaveChangesAsync update that one column.
        Proposal propToUpdate = new Proposal()
        {
            InternalProposalID = internalProposalId
        };

        propToUpdate.StatusLK = locked ? IdentityService.LoginUserID : null;
        entity.Proposal.Attach(propToUpdate);
        entity.Entry(propToUpdate).Property(x => x.StatusLK).IsModified = true;
        await entity.SaveChangesAsync();
        // Detaching the stub after saving keeps it out of the context's tracking, so a later
        // attach or load of the same proposal in this context does not conflict with it.
        entity.Entry(propToUpdate).State = EntityState.Detached;
    }

    public async Task<Result<byte[]>> GetKeyForArchive()
    {
        // A missing or unparseable setting becomes Guid.Empty and is rejected below.
        Guid customerID = Guid.TryParse(StaticData.AppSettings.CustomerId, out var guid) ? guid : Guid.Empty;
        if (customerID == Guid.Empty)
        {
            return new Error<byte[]>("No customer ID provided (AppSettings)");
        }

        // An unset flag counts as false, and the settings ID is then used as is.
        if (StaticData.AppSettings.UseCustomerIdFromDatabaseForImport.GetValueOrDefault())
        {
            // The context is created for this lookup only and disposed at the end of the block.
            await using Entity entity = _dbFactory.Create();
            string? propCustomerId = await entity.SYS_LOG.Where(x => x.EVENT == "ESPCUSTOMERID")
                .Select(x => x.DATA_1).FirstOrDefaultAsync();
            // If no matching SYS_LOG row exists or its DATA_1 is not a GUID, the ID from settings
            // is kept.
            customerID = Guid.TryParse(propCustomerId, out Guid val) ? val : customerID;
        }

        return new Ok<byte[]>(customerID.CreateShaKeyFromGuid());
    }
}
