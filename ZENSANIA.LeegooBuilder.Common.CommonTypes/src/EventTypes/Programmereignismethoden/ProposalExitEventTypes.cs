/*
 * Carries the proposal being exited and the exit reason. The return type has no members for a
 * handler to fill.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class ProposalExitArgs(Proposal proposal, ProposalExitReason exitReason)
{
    #region Properties

    /// <summary>
    /// Gets or sets the offer.
    /// </summary>
    /// <value>
    /// The offer.
    /// </value>
    public Proposal Proposal { get; set; } = proposal;
    /// <summary>
    /// The value comes from the primary constructor but can be replaced later.
    /// </summary>
    public ProposalExitReason ExitReason { get; set; } = exitReason;

    #endregion
}

public class ProposalExitReturnArgs
{
}
