/*
 * Builds the proposal query for a list request and adds list-view values to loaded proposals.
 * CreateProposalQueryable narrows the Proposal table with each filter of GetProposalListArgs that
 * is set. The nested ProcessingProposals applies the dynamic query settings to that queryable,
 * which yields the loaded list and its total count. For each loaded proposal, ProcessProposal
 * copies values from ProposalListView onto it. The ProcessingProposals instance is created on
 * first use and shares the service's context factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using ZENSANIA.BasicHelpers.DynamicQueryHelper;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Proposals;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Proposal = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Proposal;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals
{
    public partial class ProposalService
    {
        /// <summary>
        /// Backing field for the lazily created helper below; it stays null until the property is
        /// first read.
        /// </summary>
        private ProcessingProposals _processingProposals;

        /// <summary>
        /// The ??= assignment creates the helper on first access with the service's _dbFactory and
        /// reuses it afterwards.
        /// </summary>
        private ProcessingProposals processingProposals => _processingProposals ??= new ProcessingProposals(_dbFactory);

        /// <summary>The current user's id; null without a logged-in user.</summary>
        private Guid? CurrentUserId => IdentityService?.LoginUserID;

        /// <summary>The proposals of the request: explicit ids or numbers, the project, favorites, then the filter.</summary>
        private IQueryable<Proposal> CreateProposalQueryable(Entity db, GetProposalListArgs parameter)
        {
            // Rows are read without change tracking, because the list only displays them.
            var query = db.Proposal.AsNoTracking();
            // A null list skips its filter, while an empty list matches no proposal. Each filter
            // that is set narrows the query further, so ids, numbers, project and favorites must
            // all match.
            if (parameter.ExplicitIds != null)
            {
                query = query.Where(p => parameter.ExplicitIds.Contains(p.InternalProposalID));
            }
            if (parameter.ExplicitProposalIds != null)
            {
                query = query.Where(p => parameter.ExplicitProposalIds.Contains(p.ProposalID));
            }
            if (parameter.ProjectId != null)
            {
                query = query.Where(p => p.InternalProjectID == parameter.ProjectId);
            }
            if (parameter.OnlyFavorites)
            {
                // The favorites query is not run here; it becomes part of the proposal query, so
                // the database does the whole filter in one statement.
                var favorites = db.FavoriteProposal.Where(f => f.UserID == CurrentUserId).Select(f => f.InternalProposalID);
                query = query.Where(p => favorites.Contains(p.InternalProposalID));
            }
            return query;
        }

        /// <summary>Applies the query to the proposal list and adds the list-view state (master, totals, checksums) to each loaded proposal.</summary>
        private sealed class ProcessingProposals
        {
            private readonly LeegooContextFactory _dbFactory;

            public ProcessingProposals(LeegooContextFactory dbFactory)
            {
                _dbFactory = dbFactory;
            }

            public Task<ApplyQueryResult<List<Proposal>>> ApplyQueryAsync(IQueryable<Proposal> queryable, ProposalDynamicQuery dynamicQuery)
            {
                // A null dynamic query, or one without settings, falls back to default
                // QuerySettings.
                return queryable.ApplyQuerySettingsAsListAndTotalCount(dynamicQuery?.QuerySettings ?? new QuerySettings());
            }

            public async Task ProcessProposal(Proposal proposal, string translationCulture)
            {
                // Each call opens and disposes its own context, so each processed proposal is read
                // in a separate database session.
                await using var db = _dbFactory.Create();
                var row = await db.ProposalListView.AsNoTracking().FirstOrDefaultAsync(v => v.InternalProposalID == proposal.InternalProposalID);
                // Without a matching ProposalListView row the proposal keeps the values it was
                // loaded with.
                if (row == null)
                {
                    return;
                }
                proposal.MasterProposalID = row.MasterProposalID;
                proposal.TotalPricingCalculated = row.TotalPricingCalculated;
                proposal.OrderValue = row.OrderValue;
                proposal.MinimalProposalChecksum = row.MinimalProposalChecksum;
                proposal.ConfigurationChecksum = row.ConfigurationChecksum;
                proposal.OrderAndManuFileDataChecksum = row.OrderAndManuFileDataChecksum;
                proposal.LastChange = row.LastChange;
                proposal.ChangedById = row.ChangedById;
            }
        }
    }
}
