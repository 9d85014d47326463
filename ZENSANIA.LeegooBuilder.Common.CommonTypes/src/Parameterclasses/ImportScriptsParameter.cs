/*
 * Describes a script import. It holds a DTO with the scripts, the import type, the selected script
 * ids, whether imported scripts are released, and whether documentation archive files come with
 * them.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Files;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class ImportScriptsParameter
    {
        [DataMember]        
        public ZENSANIA.DataTransfer.DTO.Scripts.LeegooScriptDto AllScriptsDto { get; set; }

        [DataMember]
        public ImportScriptsType ImportScriptsType { get; set; }

        [DataMember]
        public bool ReleaseImported { get; set; }

        [DataMember]
        public List<Guid> SelectedScripts { get; set; }

        [DataMember]
        public bool IncludeDocumentation { get; set; }

        [DataMember]
        public List<ScriptDocumentationArchiveFile> DocumentationFiles { get; set; }

    }
}
