/*
 * Asks a handler whether a proposal may move to the target project. The handler answers with a
 * permission flag and an optional reason.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class ProposalMovingArgs(IProposal proposal, IProject targetProject)
{
    public IProposal Proposal { get; set; } = proposal;

    public IProject TargetProject { get; set; } = targetProject;
}

public class ProposalMovingReturnArgs
{
    /// <summary>
    /// Leaves AllowMoving false, so an unchanged instance refuses the move.
    /// </summary>
    public ProposalMovingReturnArgs()
    {
    }

    /// <summary>
    /// Reason defaults to null when only the flag is given.
    /// </summary>
    public ProposalMovingReturnArgs(bool allowMoving, string reason = null)
    {
        AllowMoving = allowMoving;
        Reason = reason;
    }

    public bool AllowMoving { get; set; }

    public string Reason { get; set; }
}
