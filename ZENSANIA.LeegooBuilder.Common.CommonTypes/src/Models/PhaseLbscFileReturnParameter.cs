/*
 * Serializable result carrying EditedScriptInfo entries in ScriptList; the list starts null
 * because no constructor creates it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class PhaseLbscFileReturnParameter
    {
        [DataMember]
        public List<EditedScriptInfo> ScriptList { get; set; }

        public PhaseLbscFileReturnParameter()
        {

        }
    }
}
