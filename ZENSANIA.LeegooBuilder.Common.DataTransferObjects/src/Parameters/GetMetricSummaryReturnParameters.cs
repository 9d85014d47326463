/*
 * Returns a global, a per-host and a per-user Metric for one summary; any of them stays null if it
 * is not set.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ProtoBuf;
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters
{
    [Serializable]
    [DataContract(IsReference = true)]
    [ProtoContract]
    public class GetMetricSummaryReturnParameters
    {
        [ProtoMember(801)]
        [DataMember]
        public Metric GlobalMetric { get; set; }

        /// <summary>
        /// Protobuf matches tags 803 and 802 by number, not by position, so declaring them out of
        /// numeric order has no effect on the wire.
        /// </summary>
        [ProtoMember(803)]
        [DataMember]
        public Metric PerHostMetric { get; set; }

        [ProtoMember(802)]
        [DataMember]
        public Metric PerUserMetric { get; set; }
    }
}
