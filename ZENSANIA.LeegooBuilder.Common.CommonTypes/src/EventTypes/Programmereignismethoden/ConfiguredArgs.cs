/*
 * Passes the proposal to CustomScriptArgs, from which Proposal is inherited, and summarizes it by
 * ProposalID, or n/a when null.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class ConfiguredArgs : CustomScriptArgs
{

    public override string ToString()
    {
        var proposalStr = Proposal == null ? "n/a" : Proposal.ProposalID;
        return $"Proposal = {proposalStr}";
    }

    public ConfiguredArgs(Proposal proposal):base(proposal)
    {
    }
}
