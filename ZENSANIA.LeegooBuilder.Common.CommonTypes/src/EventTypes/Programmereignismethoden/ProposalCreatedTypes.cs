using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

/// <summary>
/// SourceProposal is only meaningful when the creation mode is a copy.
/// </summary>
public class ProposalCreatedArgs(Proposal proposal, NewProposalCreationMode creationMode, Proposal sourceProposal)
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
    /// Gets or sets the creation mode of this offer.
    /// </summary>
    /// <value>
    /// The creation mode.
    /// </value>
    public NewProposalCreationMode CreationMode { get; set; } = creationMode;

    /// <summary>
    /// Gets or sets the offer used to create this offer(in copy mode only).
    /// </summary>
    /// <value>
    /// The source offer.
    /// </value>
    public Proposal SourceProposal { get; set; } = sourceProposal;

    #endregion
}
public class ProposalCreatedReturnArgs
{
}
