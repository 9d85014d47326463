/*
 * Carries a data-contract request to import a list of script definitions in bulk. It also holds a
 * documentation flag and the documentation archive files that go with those scripts.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Files;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class BulkImportScriptsParameter
    {
        [DataMember]
        public List<ZENSANIA.DataTransfer.DTO.Scripts.LeegooScriptDefinition> Scripts { get; set; }

        [DataMember]
        public bool IncludeDocumentation { get; set; }

        [DataMember]
        public List<ScriptDocumentationArchiveFile> DocumentationFiles { get; set; }
    }
}
