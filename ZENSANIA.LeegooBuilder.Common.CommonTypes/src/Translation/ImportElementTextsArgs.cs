/*
 * Bundles the raw import bytes, the texts to import and extra documents looked up by key for one
 * import request; the collections start empty, and the progress callback is not serialized.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Translation
{
    [Serializable]
    [DataContract]
    public class ImportElementTextsArgs
    {
        [IgnoreDataMember]
        public Action<string>? ProgressCallback { get; set; }

        [DataMember(Order = 30)]
        public Dictionary<string, byte[]> DocumentsByKey { get; set; } = new();

        [DataMember(Order = 10)]
        public byte[] ImportData { get; set; } = Array.Empty<byte>();

        [DataMember(Order = 20)]
        public List<TextTranslation> TextsToImport { get; set; } = new();
    }
}
