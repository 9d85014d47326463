/*
 * Options for loading telemetry entries: an optional context plus two flags, serialized through
 * data contracts and protobuf.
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
    public class LoadTelemetryEntriesParameters
    {
        [ProtoMember(901)]
        [DataMember]
        public TelemetryContext? Contexts { get; set; }

        [ProtoMember(902)]
        [DataMember]
        public bool LoadAllItems { get; set; }

        /// <summary>
        /// IsRequired makes protobuf-net write this field even when it is false; otherwise a false
        /// value could be left out and the reader's initializer would turn it back into true.
        /// </summary>
        [ProtoMember(903, IsRequired = true)]
        [DataMember]
        public bool IncludeRelatedUsers { get; set; } = true;
    }
}
