/*
 * Carries a data-contract request naming, by id, the scripts to export in bulk, with a flag for
 * including documentation.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class BulkExportScriptsParameter
    {
        [DataMember]
        public List<Guid> ScriptIds { get; set; }

        [DataMember]
        public bool IncludeDocumentation { get; set; }
    }
}
