using System.Runtime.Serialization;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    /// <summary>
    /// Asks for the system codes of one data group in one language, with query settings and the properties to load.
    /// </summary>
    [DataContract]
    public class GetSysCodesByDataGroupAndLanguageParameter
    {
        [DataMember(Order = 10)]
        public string DataGroup { get; set; }

        [DataMember(Order = 20)]
        public string Language { get; set; }

        [DataMember(Order = 30)]
        public QuerySettings QuerySettings { get; set; }

        [DataMember(Order = 40)]
        public PropertySelection PropertySelection { get; set; }
    }
}
