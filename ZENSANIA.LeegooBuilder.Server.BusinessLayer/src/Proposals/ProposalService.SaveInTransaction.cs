/*
 * Saves a proposal as either an insert or an update inside one database transaction and returns
 * the outcome as a result object. It first syncs the component count, then checks without tracking
 * whether a row with the same internal ID exists. It adds the proposal with creation stamps or
 * marks it modified, then saves and commits, and any exception rolls back.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.Entities.Helpers;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;

using System;


using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
#nullable enable

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals
{
    public partial class ProposalService : ServiceBase, IProposalService
    {
        public async Task<Result<Proposal>> Save(Proposal proposal)
        {
            if (proposal.Configuration != null)
            {
                // When Configuration is null, the previously stored ComponentCount is kept
                // unchanged.
                proposal.ComponentCount = proposal.Configuration.Count;
            }
            await using (var entity = _dbFactory.Create())
            {
                await using var transaction = await entity.Database.BeginTransactionAsync();
                try
                {
                    IQueryable<Proposal>? fromDB = entity.Proposal.AsQueryable().AsNoTracking();
                    // An empty InternalProposalID skips the lookup by nulling the query, so such a
                    // proposal always counts as new.
                    fromDB = proposal.InternalProposalID != Guid.Empty
                        ? fromDB.Where(x => x.InternalProposalID == proposal.InternalProposalID)
                        : null;

                    bool isNew = fromDB == null || await fromDB.AnyAsync() == false;

                    if (isNew)
                    {
                        // Neuer Datensatz
                        proposal.SetCreatedAndModified(IdentityService.LoginUserID);
                        entity.Proposal.Add(proposal);
                    }
                    else
                    {
                        // Bestehender Datensatz
                        entity.Entry(proposal).State = EntityState.Modified;
                        // Setting the state to Modified flags every property, so the modification
                        // stamp set afterwards is still written.
                        proposal.SetModified(IdentityService.LoginUserID);
                    }
                    await entity.SaveChangesAsync();

                    await transaction.CommitAsync();

                    return new Ok<Proposal>(proposal);

                }
                catch (Exception e)
                {
                    await transaction.RollbackAsync();

                    // Failures are returned as an Error instead of thrown, so callers must check
                    // the result.
                    return new Error<Proposal>(e);

                }

            }

            
        }
    }
}
