using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

#nullable enable

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses.Contracts
{
    /// <summary>
    /// Represents the interface of the proposal changes collector
    /// </summary>
    public interface IProposalChangesCollector
    {
        /// <summary>
        /// Collect the proposal changes.
        /// </summary> 
        /// <param name="proposal">The proposal to collect the changes for.</param>
        public void StartCollecting(Proposal proposal);

        /// <summary>
        /// Gathers the proposal changes.
        /// </summary>
        /// <returns>The proposal changes that were collected.</returns>
        public ProposalChangeSet GetChanges();

        /// <summary>
        /// Stops the collecting. 
        /// </summary>
        /// <remarks>collected proposal changes and the contextual proposal are cleared after gathering</remarks>
        public ProposalChangeSet StopCollecting();

        /// <summary>
        /// Discards the collected changes 
        /// and stops collecting proposal changes.
        /// </summary> 
        /// <remarks>
        /// this will clear the internal collection of proposal changes and set the contextual proposal to null
        /// </remarks>
        public void Discard();

        /// <summary>
        /// The save state of the given proposal as far as this collector recorded changes to it.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalServerState ApplyOnlyRecordedChanges(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalServerState state);
    }
}
