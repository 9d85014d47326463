using ZENSANIA.LeegooBuilder.Server.Entities;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Global;

public partial class FullTextSearchManager
{
    /// <summary>A new proposal row: the database keeps its full-text indexes up to date by change tracking, so nothing is queued here.</summary>
    public void AddProposal(ProposalListView proposal)
    {
        _logger.Debug($"Proposal {proposal?.InternalProposalID} added to the full-text tables");
    }

    /// <summary>A saved proposal row; like <see cref="AddProposal"/>.</summary>
    public void UpsertProposal(ProposalListView proposal)
    {
        _logger.Debug($"Proposal {proposal?.InternalProposalID} updated in the full-text tables");
    }
}
