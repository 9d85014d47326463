using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class InsertComponentCheckArgs
{
    /// <inheritdoc />
    public override string ToString()
    {
        var currentProposal = CurrentProposal == null ? "n/a" : CurrentProposal.ProposalID;
        // Reads Value without a null check, so a non-null node must have a value.
        var newComponent = NewComponent == null
                               ? "n/a"
                               : $"{NewComponent.Value.Description} [{NewComponent.Value.Position}]";
        var referenceComponent = ReferenceComponent == null
                               ? "n/a"
                               : $"{ReferenceComponent.Value.Description} [{ReferenceComponent.Value.Position}]";

        // The mode tells where the new component goes relative to the reference component: before
        // it, as a child or after it.
        var insertMode = Enum.GetName(typeof(TreeStructureItemInsertMode), InsertMode);

        return $"CurrentProposal = {currentProposal}, " +
               $"NewComponent = {newComponent} " +
               $"ReferenceComponent = {referenceComponent} " +
               $"InsertMode = {insertMode}";
    }

    #region Properties

    /// <summary>
    /// Gets or sets the current loaded proposal(required for all insert/move logic).
    /// </summary>
    /// <value>
    /// The current loaded offer.
    /// </value>
    public Proposal CurrentProposal { get; set; }

    /// <summary>
    /// Gets or sets the new component(filled fully).
    /// </summary>
    /// <value>
    /// The new component.
    /// </value>
    public TreeStructureItem<ConfigurationItem> NewComponent { get; set; }

    /// <summary>
    /// Gets or sets the refernce component(filled fully).
    /// </summary>
    /// <value>
    /// The refernce component.
    /// </value>
    public TreeStructureItem<ConfigurationItem> ReferenceComponent { get; set; }

    /// <summary>
    /// Gets or sets the source component(filled if available, that is for move operations).
    /// </summary>
    /// <value>
    /// The source component(for move).
    /// </value>
    public TreeStructureItem<ConfigurationItem> SourceComponent { get; set; }

    /// <summary>
    /// Gets or sets the insert mode.
    /// Describes insertion of new component related to reference component.
    /// Before, child or after.
    /// </summary>
    /// <value>
    /// The insert mode.
    /// </value>
    public TreeStructureItemInsertMode InsertMode { get; set; }

    #endregion

}

/// <summary>
/// Moves reuse the insert-check arguments unchanged; SourceComponent is what carries the moved
/// item.
/// </summary>
public class MoveComponentCheckArgs : InsertComponentCheckArgs
{

}
