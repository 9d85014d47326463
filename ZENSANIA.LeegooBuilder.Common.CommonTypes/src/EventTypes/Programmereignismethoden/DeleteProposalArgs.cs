/*
 * Holds the Proposal to delete and summarizes it as its ProposalID, or n/a when it is null.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class DeleteProposalArgs
{

    public override string ToString()
    {
        var proposalStr = Proposal == null ? "n/a" : Proposal.ProposalID;
        return $"Proposal = {proposalStr}";
    }

    public Proposal Proposal { get; set; }
}
