/*
 * Builds the proposal index from ProposalListView rows, limited to one project when a project ID
 * is given. Master proposals are derived from the master numbers that other rows name.
 * GetProposalIndexInternalAsync sorts an id set by number into index rows, adds master entries to
 * the adapter on request, and marks the selected row. GetProposalClusterTotals counts from an id
 * set and the same adapter. It therefore counts only the master entries added before it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Proposals;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.ComplementTables;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals.SyncFusionIndexAdapter;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals
{
    public partial class ProposalService
    {
        /// <summary>The proposals of the index (of the project, if one is given).</summary>
        private async Task<Result<HashSet<ProposalIndexId>>> GetNormalProposalsIds(GetProposalIndexArgs args)
        {
            try
            {
                await using var db = _dbFactory.Create();
                // Read without change tracking and projected to three columns; a null ProjectId
                // selects all rows.
                var rows = await db.ProposalListView.AsNoTracking()
                    .Where(p => args.ProjectId == null || p.InternalProjectID == args.ProjectId)
                    .Select(p => new { p.InternalProposalID, p.ProposalNumber, p.MasterProposalNumber })
                    .ToListAsync();
                // A null InternalProposalID becomes Guid.Empty, and a null master number stays
                // null instead of being wrapped; rows with equal values collapse into one set
                // entry.
                return new Ok<HashSet<ProposalIndexId>>(rows.Select(r => new ProposalIndexId(r.InternalProposalID ?? Guid.Empty, r.ProposalNumber,
                    r.MasterProposalNumber == null ? null : new MasterProposalNumber { Value = r.MasterProposalNumber })).ToHashSet());
            }
            catch (Exception e)
            {
                // Failures are logged and returned as an Error result rather than thrown.
                _logger.Error(e);
                return new Error<HashSet<ProposalIndexId>>(e);
            }
        }

        /// <summary>The proposals other proposals name as their master; each is its own master number.</summary>
        private async Task<Result<HashSet<ProposalIndexId>>> GetMasterProposalsIds(GetProposalIndexArgs args)
        {
            var normal = await GetNormalProposalsIds(args);
            if (!normal.Successful)
            {
                return normal;
            }
            // Rows P1 and P2 naming master M, plus row M without a master, give {M}; the result
            // then holds M with M as its own master number.
            var masterNumbers = normal.Value.Where(x => x.MasterProposalNumber != null).Select(x => x.MasterProposalNumber).ToHashSet();
            // Each master comes back as a record copy whose MasterProposalNumber is its own
            // number, and rows without a number are skipped.
            return new Ok<HashSet<ProposalIndexId>>(normal.Value
                .Where(x => x.ProposalNumber != null && masterNumbers.Contains(new MasterProposalNumber { Value = x.ProposalNumber }))
                .Select(x => x with { MasterProposalNumber = new MasterProposalNumber { Value = x.ProposalNumber } })
                .ToHashSet());
        }

        /// <summary>
        /// The index rows of the given proposals ordered by number, keyed by proposal number. For masters the
        /// adapter gets one entry each, whose lookup value the caller fills in.
        /// </summary>
        private Task<Result<ApplyQueryResult<List<ProposalsIndexData>>>> GetProposalIndexInternalAsync(GetProposalIndexArgs args, ProposalIndexAdapter adapter, HashSet<ProposalIndexId> ids, bool masterProposals)
        {
            // Ordinal case-insensitive order, so "A-10" comes before "a-2" because '1' sorts
            // before '2'; Index is the position in this order.
            var ordered = ids.OrderBy(x => x.ProposalNumber, StringComparer.OrdinalIgnoreCase).ToList();
            var rows = ordered.Select((x, i) => new ProposalsIndexData { Index = i, InternalProposalID = x.InternalProposalID, Key = x.ProposalNumber, Value = x.ProposalNumber }).ToList();
            if (masterProposals)
            {
                // Master entries reuse the row indices and wrap the full id, so entry i matches
                // row i.
                adapter.SyncFusionIndexData.Master.AddRange(ordered.Select((x, i) => new SyncFusionIndexEntry { Index = i, Value = new SyncFusionIndexLookup { Value = x } }));
            }
            // The selected row is the proposal selected in the overview, or else args.ProposalId,
            // and is null when neither is among the rows.
            var queryInfo = new QueryInfo
            {
                RootEntityName = "Proposal",
                SelectedItemAtIndex = rows.FindIndex(r => r.InternalProposalID == (args.SelectedInOverviewInternalProposalId ?? args.ProposalId)) is var index and >= 0 ? index : null,
            };
            // No asynchronous work is done, so the result is wrapped in an already completed task.
            return Task.FromResult<Result<ApplyQueryResult<List<ProposalsIndexData>>>>(new Ok<ApplyQueryResult<List<ProposalsIndexData>>>(new ApplyQueryResult<List<ProposalsIndexData>>(rows, queryInfo)));
        }

        private ProposalClusterTotals GetProposalClusterTotals(QueryInfo queryInfo, ProposalIndexAdapter adapter, HashSet<ProposalIndexId> proposalIds, FilterControlItemValues filterCriteria)
        {
            // MasterProposalCount is 0 when the filter includes master projects, and otherwise the
            // number of master entries in the adapter; ProposalCount is the size of the given id
            // set.
            return new ProposalClusterTotals
            {
                ProposalCount = proposalIds.Count,
                MasterProposalCount = filterCriteria?.IncludeMasterProject == true ? 0 : adapter.SyncFusionIndexData.Master.Count,
                SelectedItemAtIndex = queryInfo?.SelectedItemAtIndex,
            };
        }
    }
}
