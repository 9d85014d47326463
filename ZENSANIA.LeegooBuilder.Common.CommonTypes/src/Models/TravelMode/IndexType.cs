/*
 * Serializable kind of database index. Clusted keeps its spelling as it stands and has value 1.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode
{
    [DataContract]
    [IsScriptRelevant]
    public enum IndexType
    {
        [EnumMember]
        Basic,
        [EnumMember]
        Clusted,
        [EnumMember]
        Xml
    }
}
