/*
 * Describes one telemetry event to record: its context, short name, free description and duration
 * in seconds, plus flags that ask for per-user and per-host metrics. The full constructor fills
 * every field and leaves both metric flags off unless they are passed. The empty constructor
 * leaves ShortName as an empty string and Description null.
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
    public class RecordTelemetryParameters
    {
        /// <summary>
        /// Tags 501 to 506 are matched by number, so the order of members in the class does not
        /// matter to protobuf.
        /// </summary>
        [ProtoMember(506)]
        [DataMember]
        public bool AddPerHostMetrics { get; set; }

        [ProtoMember(505)]
        [DataMember]
        public bool AddPerUserMetrics { get; set; }

        [ProtoMember(501)]
        [DataMember]
        public TelemetryContext Context { get; set; }

        /// <summary>
        /// Freie Beschreibung des Events.
        /// </summary>
        [ProtoMember(503)]
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Duration in seconds
        /// </summary>
        [ProtoMember(504)]
        [DataMember]
        public int Duration { get; set; }

        [ProtoMember(502)]
        [DataMember]
        public string ShortName { get; set; } = string.Empty;

        /// <summary>
        /// Arguments are stored exactly as given, with no checks; Duration is expected in seconds.
        /// </summary>
        public RecordTelemetryParameters(TelemetryContext context, string shortName, string description, int duration, bool addPerUserMetrics = false, bool addPerHostMetrics = false)
        {
            Context = context;
            ShortName = shortName;
            Description = description;
            Duration = duration;
            AddPerUserMetrics = addPerUserMetrics;
            AddPerHostMetrics = addPerHostMetrics;
        }

        public RecordTelemetryParameters()
        {
        }
    }
}
