/*
 * Returns exported scripts as a byte array, with a suggested file name for the result.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class ExportScriptsReturnParameter
    {
        [DataMember]
        public byte[] ExportedScripts { get; set; }

        [DataMember]
        public string SuggestedFilename { get; set; }
    }
}
