/*
 * Reports errors met while importing script documentation; the list starts empty rather than null.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class BulkImportScriptsReturnParameter
    {
        [DataMember]
        public List<ZENSANIA.DataTransfer.DTO.Common.Error> DocumentationImportErrors { get; set; }= [];

    }
}
