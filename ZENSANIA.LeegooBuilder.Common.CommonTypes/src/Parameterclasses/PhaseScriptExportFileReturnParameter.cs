/*
 * Returns content read from a script export file: a script DTO of the type the script import
 * request holds, plus its documentation archive files.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Files;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class PhaseScriptExportFileReturnParameter
    {
        [DataMember]
        public ZENSANIA.DataTransfer.DTO.Scripts.LeegooScriptDto LeegooScriptImportDto { get; set; }

        [DataMember]
        public List<ScriptDocumentationArchiveFile> DocumentationFiles { get; set; }
    }
}
