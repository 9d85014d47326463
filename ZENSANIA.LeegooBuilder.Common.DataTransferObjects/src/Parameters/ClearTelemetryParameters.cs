/*
 * Holds two flags that say which telemetry metrics to clear, per-user and per-host, for
 * data-contract and protobuf serialization.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ProtoBuf;
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters
{
    [Serializable]
    [DataContract(IsReference = true)]
    [ProtoContract]
    public class ClearTelemetryParameters
    {
        /// <summary>
        /// Protobuf tags 601 and 602 identify these fields on the wire, so changing them breaks
        /// exchange with peers using the old tags.
        /// </summary>
        [ProtoMember(601)]
        [DataMember]
        public bool ClearPerHostMetrics { get; set; }

        [ProtoMember(602)]
        [DataMember]
        public bool ClearPerUserMetrics { get; set; }

        /// <summary>
        /// The per-user flag comes first here, the reverse of the property declaration order.
        /// </summary>
        public ClearTelemetryParameters(bool clearPerUserMetrics, bool clearPerHostMetrics)
        {
            ClearPerUserMetrics = clearPerUserMetrics;
            ClearPerHostMetrics = clearPerHostMetrics;
        }

        /// <summary>
        /// A default instance clears neither kind of metric.
        /// </summary>
        public ClearTelemetryParameters()
        {
            ClearPerUserMetrics = false;
            ClearPerHostMetrics = false;
        }
    }
}
