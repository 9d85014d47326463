/*
 * Checks a batch of exported proposal descriptions against the database. For each one that already
 * exists, it collects a pair of header summaries, the stored proposal and the incoming one, for a
 * duplicate dialog. A single context from _dbFactory serves every query. Each input proposal
 * triggers sequential no-tracking lookups for the matching proposal, both customer names and four
 * user names. Input with no items yields an Error result; otherwise an Ok result wraps the list,
 * which stays empty when nothing matches.
 */
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Dialogs.ImportExport;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using Microsoft.EntityFrameworkCore;
using DTO = ZENSANIA.DataTransfer.DTO;
using LbSqlServerContext = ZENSANIA.LeegooBuilder.Server.Entities.Entity;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport;

public partial class ImportExportService : ServiceBase, Business.Contracts.Services.IImportExportService
{
   public async Task<DTO.Common.Result<CheckIfProposalsExistReturnParameters>>
      CheckIfProposalsExistAsync(CheckIfProposalsExistParameters existParameters)
   {
      // The context is disposed asynchronously when the method returns, including on the early
      // Error return below.
      await using LbSqlServerContext context = _dbFactory.Create();

      List<ImportProposalDuplicateDialogData> duplicates = [];

      // This check happens before any query, so an input without proposal infos never touches the
      // database.
      if(!existParameters.ExportedProposalInfos.HasItems())
         return new DTO.Common.Error<CheckIfProposalsExistReturnParameters>("No proposals to check");

      // Counts only the duplicates found so far, not the position in the input; if the first and
      // third inputs exist, they get 0 and 1.
      int i = 0;
      foreach(var proposalInfo in existParameters.ExportedProposalInfos)
      {
         // A row matches on either the internal ID or ProposalID, and only the first hit is used
         // if these identify different stored proposals.
         var proposal = await context.Proposal.AsNoTracking().FirstOrDefaultAsync(x => x.InternalProposalID == proposalInfo.InternalProposalID || x.ProposalID == proposalInfo.ProposalID);

         // Unmatched proposals count as new; they add no entry and do not advance i.
         if(proposal is null)
            continue;

         // The incoming customer ID is resolved against this database, so a company unknown here
         // leaves the importing Customer null.
         var company = await context.CompanyItem.AsNoTracking()
            .Where(x => x.InternalCompanyID == proposalInfo.CustomerID)
            .Select(x => new{ x.Name1 })
            .FirstOrDefaultAsync();

         // The existing side takes its customer from the stored proposal's Company1ID rather than
         // from the export data.
         var existingcustomer = await context.CompanyItem.AsNoTracking()
            .Where(x => x.InternalCompanyID == proposal.Company1ID)
            .Select(x => new{ x.Name1 })
            .FirstOrDefaultAsync();

         // Each user lookup projects to login and person names; an unknown creator or modifier ID
         // yields an empty name in the header strings below.
         var creator = await context.LBUser.Include(x => x.PersonItem).AsNoTracking()
            .Where(x => x.UserID == proposalInfo.CreatorID)
            .Select(x => new{ x.LoginName, x.PersonItem.Name, x.PersonItem.FirstName})
            .FirstOrDefaultAsync();

         var modifier = await context.LBUser.Include(x => x.PersonItem).AsNoTracking()
            .Where(x => x.UserID == proposalInfo.ModifierID)
            .Select(x => new{ x.LoginName, x.PersonItem.Name, x.PersonItem.FirstName })
            .FirstOrDefaultAsync();

         var existingcreator = await context.LBUser.Include(x => x.PersonItem).AsNoTracking()
            .Where(x => x.UserID == proposal.CreatorID)
            .Select(x => new{ x.LoginName, x.PersonItem.Name, x.PersonItem.FirstName })
            .FirstOrDefaultAsync();

         var existingmodifier = await context.LBUser.Include(x => x.PersonItem).AsNoTracking()
            .Where(x => x.UserID == proposal.ModifierID)
            .Select(x => new{ x.LoginName, x.PersonItem.Name, x.PersonItem.FirstName })
            .FirstOrDefaultAsync();

         // The existing header reads dates and title from the stored row, while the importing
         // header reads them from the export info.
         ImportProposalDuplicateDialogData dialogData = new()
         {
            ProposalID = proposalInfo.ProposalID,
            ProposalsToImport = i,
            ExistingProposalHeaderData = new ProposalHeaderInformation
            {
               Customer = existingcustomer?.Name1,
               Creator = $"{existingcreator?.Name}, {existingcreator?.FirstName}",
               CreationDate = proposal.CreationDate,
               Modifier = $"{existingmodifier?.Name}, {existingmodifier?.FirstName}",
               ModifyDate = proposal.ModifyDate,
               Title = proposal.Title
            },
            ImportingProposalHeaderData = new ProposalHeaderInformation
            {
               Customer = company?.Name1,
               Creator = $"{creator?.Name}, {creator?.FirstName}",
               CreationDate = proposalInfo.Created,
               Modifier = $"{modifier?.Name}, {modifier?.FirstName}",
               ModifyDate = proposalInfo.Modified,
               Title = proposalInfo.Title
            }
         };

         duplicates.Add(dialogData);
         i++;
      }

      // Ok is returned even when the list is empty, so callers distinguish "no duplicates" by the
      // list, not by the result type.
      return new DTO.Common.Ok<CheckIfProposalsExistReturnParameters>(new CheckIfProposalsExistReturnParameters(duplicates));
   }
}
