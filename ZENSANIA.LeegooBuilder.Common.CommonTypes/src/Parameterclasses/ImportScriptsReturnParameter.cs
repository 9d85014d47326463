/*
 * Returns documentation errors from a script import; the list starts empty instead of null.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class ImportScriptsReturnParameter
    {
        [DataMember]
        public List<ZENSANIA.DataTransfer.DTO.Common.Error> DocumentationImportErrors { get; set; } = [];
    }
}
