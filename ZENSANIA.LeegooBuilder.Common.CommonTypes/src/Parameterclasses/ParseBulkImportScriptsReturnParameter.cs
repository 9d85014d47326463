/*
 * Returns what was parsed from a bulk script archive: script definitions and documentation archive
 * files, the same types a bulk import request takes.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Files;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class ParseBulkImportScriptsReturnParameter
    {
        [DataMember]
        public List<ZENSANIA.DataTransfer.DTO.Scripts.LeegooScriptDefinition> Scripts { get; set; }

        [DataMember]
        public List<ScriptDocumentationArchiveFile> DocumentationFiles { get; set; }
    }
}
