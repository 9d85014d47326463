using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class InitializeNewProposalArgs
{
    /// <inheritdoc />
    public override string ToString()
    {
        var sourceProposalId = SourceProposal == null ? "n/a" : SourceProposal.ProposalID;
        var proposalId = Proposal == null ? "n/a" : Proposal.ProposalID;
        // Enum.GetName returns null for a value that is not defined, which then appears as empty
        // text.
        var creationMode = Enum.GetName(typeof(NewProposalCreationMode), CreationMode);

        return $"SourceProposal = {sourceProposalId}, " +
               $"Proposal = {proposalId}, " +
               $"CreationMode = {creationMode}";
    }

    #region Properties

    /// <summary>
    /// Gets or sets the exisitng item(works if IsCopy = true only).
    /// </summary>
    /// <value>
    /// The item.
    /// </value>
    public Proposal SourceProposal { get; set; }

    /// <summary>
    /// Gets or sets the proposal.
    /// </summary>
    /// <value>
    /// The item.
    /// </value>
    public Proposal Proposal { get; set; }

    /// <summary>
    /// Gets or sets the creation mode of the proposal.
    /// </summary>
    /// <value>
    /// The creation mode.
    /// </value>
    public NewProposalCreationMode CreationMode { get; set; }

    #endregion
}
