using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Files
{
    /// <summary>
    /// One documentation file of a script as it is exported and imported.
    /// </summary>
    [DataContract]
    [Serializable]
    public class ScriptDocumentationExportFile
    {
        [DataMember(Order = 10)]
        public Guid ScriptId { get; set; }

        [DataMember(Order = 20)]
        public string FileName { get; set; }

        [DataMember(Order = 30)]
        public byte[] Data { get; set; }
    }
}
