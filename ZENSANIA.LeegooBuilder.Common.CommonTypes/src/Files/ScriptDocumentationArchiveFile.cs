using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Files
{

    /// <summary>
    /// One documentation file tied to a script. Every string defaults to empty and Data to an empty
    /// array, so a newly built instance holds no nulls.
    /// </summary>
    [DataContract]
    [Serializable]
    public class ScriptDocumentationArchiveFile
    {

        /// <summary>
        /// The script type.
        /// </summary>
        [DataMember(Order = 10)]
        public System.String ScriptType { get; set; } = string.Empty;

        /// <summary>
        /// The script name.
        /// </summary>
        [DataMember(Order = 20)]
        public System.String ScriptName { get; set; } = string.Empty;

        /// <summary>
        /// The file name.
        /// </summary>
        [DataMember(Order = 30)]
        public System.String FileName { get; set; } = string.Empty;

        /// <summary>
        /// The data.
        /// </summary>
        [DataMember(Order = 40)]
        public byte[] Data { get; set; } = Array.Empty<byte>();
    }
}
