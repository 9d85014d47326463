/*
 * Returns the exported bytes and an optional save path; ExportedData starts as an empty array
 * rather than null.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Translation
{
    [Serializable]
    [DataContract]
    public class ExportElementTextsResult
    {
        [DataMember(Order = 20)]
        public string? SavePath { get; set; }

        [DataMember(Order = 10)]
        public byte[] ExportedData { get; set; } = Array.Empty<byte>();
    }
}
