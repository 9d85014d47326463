/*
 * Carries the proposal ID and tracked-changes mode used when accepting tracked changes, written in
 * the given data contract Order.
 */
using System;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters
{
    [DataContract]
    public class AcceptTrackedChangesArgs
    {
        [DataMember(Order = 10)]
        public Guid ProposalID { get; set; }

        /// <summary>
        /// An instance made with new starts at TrackChangeHistory unless the caller sets another
        /// mode.
        /// </summary>
        [DataMember(Order = 20)]
        public NewProposalTrackedChangesMode TrackingMode { get; set; } =
            NewProposalTrackedChangesMode.TrackChangeHistory;
    }
}
