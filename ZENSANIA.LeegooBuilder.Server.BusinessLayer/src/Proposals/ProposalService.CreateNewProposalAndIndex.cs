/*
 * Two service calls on proposals. CreateNewProposal checks for a logged-in user, loads the
 * destination project and an optional source proposal, then hands them to a synchronous overload
 * that builds the proposal without saving it. GetProposalIndex narrows the proposal table by
 * project, filter criteria and an on-load script, then asks DynamicQueryHelper for the position of
 * one proposal under the requested sorting. Both return Result wrappers rather than raw values.
 */
using ZENSANIA.BasicHelpers.DynamicQueryHelper;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Proposals;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals
{
    [IsScriptRelevant]
    public partial class ProposalService: ServiceBase, IProposalService
    {
        /// <summary>
        /// Creates an empty Proposal to be used in Leego Builder, without persisting it
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public async Task<Result<IProposal>> CreateNewProposal(CreateNewProposalArgs args)
        {
            try
            {
                // This check comes first because the user ID is cast to Guid and passed as the
                // creator below; with no user, an Error is returned and nothing is built.
                if (IdentityService.LoginUserID == null)
                {
                    return new Error("No user is logged in.");
                }
                
                Project destinationProject = ProjectService.GetProject(args.ProjectID);

                var newProposalIdArgs = new CreateNewProposalIdArgs()
                {
                    CreationMode = args.CreationMode,
                    DestinationProject = destinationProject
                };

                // The source proposal is loaded only when an ID is given; otherwise SourceProposal
                // stays unset for the overload.
                if(args.SourceProposalID != null)
                {
                    var sourceProposal = GetProposal((Guid)args.SourceProposalID, false);
                    newProposalIdArgs.SourceProposal = sourceProposal;
                }

                // The overload signals failure by returning null, with the reason in the message
                // info from the out parameter.
                var newProposal = CreateNewProposal(
                    newProposalIdArgs,
                    args.ProposalID,
                    args.ProposalIDMainPart, 
                    args.ProposalIDAppendixPart, 
                    (Guid)IdentityService.LoginUserID,
                    args.ClientDetails,
                    args.TrackedChangesMode, out var newProposalMessageInfo);

                if (newProposal == null)
                {
                    return new Error($"Failed to create new proposal. {newProposalMessageInfo.MessageText}");
                };

                return newProposal;
            }
            catch(Exception exception)
            {
                _logger.Error(exception);
                // The exception is returned, not rethrown, and becomes a failed Result for the
                // caller.
                return exception;
            }
        }

        /// <summary>
        /// Returns the Index of the proposal, -1 if the proposal is not in the List
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public async Task<Result<GetProposalIndexReturnArgs>> GetProposalIndex(GetProposalIndexArgs args)
        {
            // The context is disposed asynchronously once the index has been read, so all querying
            // stays inside this block.
            await using (var context = _dbFactory.Create())
            {
                var proposalQuery = context.Proposal.AsNoTracking();

                if (args.ProjectId != null)
                {
                    proposalQuery = proposalQuery.Where(p => p.InternalProjectID == args.ProjectId);
                }

                if(args.FilterCriteria != null)
                {
                    // The filter step may rewrite the query settings, and the rewritten settings
                    // replace args.QuerySettings on the caller's object. The Sorts and Where used
                    // below come from those rewritten settings.
                    var filteredResult = ProcessAddFilterCriteria(proposalQuery, args.FilterCriteria, args.QuerySettings, context, out var newQuerySettings);
                    proposalQuery = filteredResult.PreparedQueryable;
                    args.QuerySettings = newQuerySettings;
                }

                // The script is applied after the filters, so anything it removes also changes the
                // computed position.
                proposalQuery = ProcessOnLoadProposalsScript(proposalQuery, args.ProjectAndProposalViewOptionalCustomScriptParameters);

                // Only Sorts and Where are carried over. QueryIndex asks for the row whose
                // InternalProposalID equals args.ProposalId under that ordering.
                var settings = new QuerySettings()
                {
                    Sorts = args.QuerySettings?.Sorts,
                    Where = args.QuerySettings?.Where,
                    QueryIndex = new QueryIndex("InternalProposalID", args.ProposalId)
                };

                QueryInfo info = default;

                DynamicQueryHelper.ApplyQuerySettings(proposalQuery, settings, ref info, null);

                // A null SelectedItemAtIndex from the helper is turned into -1, the value callers
                // treat as "not in the list".
                var result = new GetProposalIndexReturnArgs()
                {
                    Index = info.SelectedItemAtIndex ?? -1
                };

                return new Ok<GetProposalIndexReturnArgs>(result);
            }
        }
    }
}
