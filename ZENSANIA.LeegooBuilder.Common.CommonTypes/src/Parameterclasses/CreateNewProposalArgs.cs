/*
 * Carries the inputs for creating a new proposal as an ordered data contract: a proposal ID string
 * with its main and appendix parts, an optional source proposal, a project ID, a creation mode,
 * client details and a tracked changes mode.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using System.Runtime.Serialization;
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [Serializable]
    [DataContract]
    public partial class CreateNewProposalArgs
    {
        [DataMember(Order = 10)]
        public string ProposalID { get; set; }

        /// <summary>
        /// Nullable, so absence is null, whereas ProjectID below is not nullable and reads
        /// Guid.Empty when unset.
        /// </summary>
        [DataMember(Order = 20)]
        public Guid? SourceProposalID { get; set; }

        [DataMember(Order = 30)]
        public Guid ProjectID { get; set; }

        [DataMember(Order = 40)]
        public NewProposalCreationMode CreationMode { get; set; }

        [DataMember(Order = 50)]
        public string ProposalIDMainPart { get; set; }

        [DataMember(Order = 60)]
        public string ProposalIDAppendixPart { get; set; }

        [DataMember(Order = 70)]
        public ClientDetails ClientDetails { get; set; }

        [DataMember(Order = 80)]
        public NewProposalTrackedChangesMode TrackedChangesMode { get; set; }
    }
}
