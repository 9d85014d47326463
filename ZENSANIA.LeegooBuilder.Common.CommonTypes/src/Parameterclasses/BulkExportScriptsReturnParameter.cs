/*
 * Returns a bulk script export as raw bytes, with a file name suggested for saving them.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class BulkExportScriptsReturnParameter
    {
        [DataMember]
        public byte[] ExportedScripts { get; set; }

        [DataMember]
        public string SuggestedFilename { get; set; }
    }
}
