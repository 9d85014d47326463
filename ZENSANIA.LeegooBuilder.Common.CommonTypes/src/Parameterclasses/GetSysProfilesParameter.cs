using System.Runtime.Serialization;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    /// <summary>
    /// Asks for system profiles, with query settings and the properties to load.
    /// </summary>
    [DataContract]
    public class GetSysProfilesParameter
    {
        [DataMember(Order = 10)]
        public QuerySettings QuerySettings { get; set; }

        [DataMember(Order = 20)]
        public PropertySelection PropertySelection { get; set; }
    }
}
