using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    public partial class Proposal
    {
        /// <summary>The master proposal this proposal is grouped under, if any.</summary>
        [DataMember, NotMapped]
        public Guid? MasterProposalID { get; set; }

        [DataMember, NotMapped]
        public decimal? TotalPricingCalculated { get; set; }

        [DataMember, NotMapped]
        public decimal? OrderValue { get; set; }

        /// <summary>Checksums of the proposal, its configurations and its orders as loaded; a save compares them with the stored ones.</summary>
        [DataMember, NotMapped]
        public string MinimalProposalChecksum { get; set; }

        [DataMember, NotMapped]
        public string ConfigurationChecksum { get; set; }

        [DataMember, NotMapped]
        public string OrderAndManuFileDataChecksum { get; set; }

        [DataMember, NotMapped]
        public DateTime? LastChange { get; set; }

        [DataMember, NotMapped]
        public Guid? ChangedById { get; set; }

        /// <summary>A shallow copy: the copy shares the referenced entities but not the change subscribers.</summary>
        public Proposal Clone()
        {
            var clone = (Proposal)MemberwiseClone();
            clone.PropertyChanged = null;
            clone.PropertyChanging = null;
            return clone;
        }

        /// <summary>The proposal together with the state the server checks on save (key as text, checksums, change stamp).</summary>
        public ProposalServerState WithAddedInternalServerState()
        {
            return new ProposalServerState(this);
        }
    }
}
