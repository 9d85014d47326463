using System;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    /// <summary>A proposal with the state the server checks when it is saved.</summary>
    public class ProposalServerState
    {
        public ProposalServerState(Proposal proposal)
        {
            Proposal = proposal;
            InternalProposalID = proposal.InternalProposalID.ToString();
            MinimalProposalChecksum = proposal.MinimalProposalChecksum;
            ConfigurationChecksum = proposal.ConfigurationChecksum;
            OrderAndManuFileDataChecksum = proposal.OrderAndManuFileDataChecksum;
            LastChange = proposal.LastChange;
            ChangedById = proposal.ChangedById;
        }

        public Proposal Proposal { get; }

        public string InternalProposalID { get; set; }

        /// <summary>Checksum over the whole proposal; cleared before the state is compared.</summary>
        public string ProposalChecksum { get; set; }

        public string MinimalProposalChecksum { get; set; }

        public string ConfigurationChecksum { get; set; }

        public string OrderAndManuFileDataChecksum { get; set; }

        public DateTime? LastChange { get; set; }

        public Guid? ChangedById { get; set; }
    }
}
