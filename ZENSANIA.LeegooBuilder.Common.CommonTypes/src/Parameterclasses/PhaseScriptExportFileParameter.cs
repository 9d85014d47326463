/*
 * Carries the raw bytes of a script export file.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class PhaseScriptExportFileParameter
    {
        [DataMember]
        public byte[] ExportFileBytes { get; set; }
    }
}
