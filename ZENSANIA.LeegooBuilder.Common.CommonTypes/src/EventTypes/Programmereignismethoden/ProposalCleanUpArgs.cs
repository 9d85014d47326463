/*
 * Data contract naming a proposal by internal ID, together with the cleanup actions to run on it.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
[Serializable]
[DataContract]
public class ProposalCleanUpArgs
{
    /// <summary>
    /// Leaves the ID as Guid.Empty and the actions at their default value.
    /// </summary>
    public ProposalCleanUpArgs()
    {
    }

    public ProposalCleanUpArgs(Guid internalProposalID, ProposalCleanUpActions cleanUpActions)
    {
        this.InternalProposalID = internalProposalID;
        this.CleanUpActions = cleanUpActions;
    }

    [DataMember(Order = 10)]
    public Guid InternalProposalID { get; set; }
    /// <summary>
    /// A public field rather than a property. DataMember serializes it either way, with Order 20
    /// placing it after the ID.
    /// </summary>
    [DataMember(Order = 20)]
    public ProposalCleanUpActions CleanUpActions;
}
