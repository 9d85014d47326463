/*
 * Serializable request that pairs a list of edited scripts to import with an edit-request Guid;
 * ScriptsToImport starts null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class CheckinScriptsParameter
    {
        [DataMember]
        public List<EditedScriptInfo> ScriptsToImport { get; set; }
        [DataMember]
        public Guid ScriptEditRequestId { get; set; }

        public CheckinScriptsParameter()
        {

        }
    }
}
