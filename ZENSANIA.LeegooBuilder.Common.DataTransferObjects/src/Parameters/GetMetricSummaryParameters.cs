/*
 * Names the metric whose summary is requested, by telemetry context and short name, and is
 * serialized through data contracts and protobuf tags 701 and 702.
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
    public class GetMetricSummaryParameters
    {
        [ProtoMember(701)]
        [DataMember]
        public TelemetryContext Context { get; set; }

        [ProtoMember(702)]
        [DataMember]
        public string ShortName { get; set; }

        public GetMetricSummaryParameters(TelemetryContext context, string shortName)
        {
            Context = context;
            ShortName = shortName;
        }

        /// <summary>
        /// Context keeps the enum's default value, and ShortName becomes an empty string rather
        /// than null.
        /// </summary>
        public GetMetricSummaryParameters()
        {
            ShortName = string.Empty;
        }
    }
}
