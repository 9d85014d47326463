/*
 * Requests a script export with a flag for exporting all scripts, a list of script ids and a
 * documentation flag.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class ExportScriptsParameter
    {
        [DataMember]
        public bool ExportAllScripts { get; set; }

        [DataMember]
        public List<Guid> ScriptIds { get; set; }

        [DataMember]
        public bool IncludeDocumentation { get; set; }
    }
}
