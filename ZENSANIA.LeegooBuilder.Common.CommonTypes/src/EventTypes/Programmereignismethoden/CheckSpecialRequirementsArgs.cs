/*
 * Carries the proposal whose special requirements are checked, and logs its ProposalID.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CheckSpecialRequirementsArgs
{
    /// <summary>
    /// ToString overridden for logging
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // A null proposal logs as n/a instead of throwing.
        var proposal = Proposal == null ? "n/a" : Proposal.ProposalID;

        return "Proposal = " + proposal;
    }

    public Proposal Proposal { get; set; }
}
