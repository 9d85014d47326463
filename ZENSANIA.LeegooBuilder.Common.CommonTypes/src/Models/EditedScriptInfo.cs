/*
 * Data contract carrying one edited script across serialization: its code, version, name and
 * change comment, plus the identifiers linking it to its file, edit request and script records.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class EditedScriptInfo
    {
        [DataMember]
        public Guid ScriptFileID { get; set; }

        [DataMember]
        public String ScriptCode { get; set; }

        [DataMember]
        public int Version { get; set; }

        [DataMember]
        public Guid ScriptEditRequestID { get; set; }

        [DataMember]
        public Guid LeegooScriptID { get; set; }

        [DataMember]
        public String ScriptName { get; set; }

        [DataMember]
        public String ChangeComment { get; set; }

        /// <summary>
        /// Nullable, so this member can carry no value at all, unlike the other Guid members, which
        /// read as Guid.Empty when unset.
        /// </summary>
        [DataMember]
        public Guid? MostRecentLeegooScriptId { get; set; }
    }
}
