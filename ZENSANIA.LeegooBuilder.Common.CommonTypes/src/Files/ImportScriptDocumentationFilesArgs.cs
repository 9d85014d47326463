/*
 * Carries a script id and the documentation files to import for it, with Files starting as an
 * empty list rather than null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Files
{

    /// <summary>
    /// The DataMember Order values fix the order of members when serialized.
    /// </summary>
    [DataContract]
    [Serializable]
    public class ImportScriptDocumentationFilesArgs
    {
        /// <summary>
        /// The script id.
        /// </summary>
        [DataMember(Order = 10)]
        public System.Guid ScriptId { get; set; }

        /// <summary>
        /// The files to import.
        /// </summary>
        [DataMember(Order = 20)]
        public List<ScriptDocumentationExportFile> Files { get; set; } = new List<ScriptDocumentationExportFile>();
    }
}
