/*
 * Script-relevant arguments for a release status change, carrying the proposal and the source and
 * target ProposalStatusFixedEnum values.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    [IsScriptRelevant]
    [Serializable]
    public class ReleaseStatusChangingArgs
    {
        [DataMember]
        public Proposal Proposal { get; set; }

        [DataMember]
        public ProposalStatusFixedEnum TargetReleaseStatus { get; set; }

        [DataMember]
        public ProposalStatusFixedEnum SourceReleaseStatus { get; set; }

        /// <summary>
        /// Leaves the proposal null and both statuses at the enum default, so an instance can be
        /// made without arguments and filled through the setters.
        /// </summary>
        public ReleaseStatusChangingArgs()
        {
        }

        /// <summary>
        /// The parameter order is target before source, the reverse of how the properties read in
        /// the names "from" and "to".
        /// </summary>
        public ReleaseStatusChangingArgs(
            Proposal proposal,
            ProposalStatusFixedEnum targetReleaseStatus,
            ProposalStatusFixedEnum sourceReleaseStatus)
        {
            Proposal = proposal;
            TargetReleaseStatus = targetReleaseStatus;
            SourceReleaseStatus = sourceReleaseStatus;
        }
    }
}
