/*
 * Carries the raw bytes of an import archive to parse; the array starts empty rather than null.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Translation
{
    [Serializable]
    [DataContract]
    public class ParseImportArchiveArgs
    {
        [DataMember(Order = 10)]
        public byte[] ArchiveData { get; set; } = Array.Empty<byte>();
    }
}
