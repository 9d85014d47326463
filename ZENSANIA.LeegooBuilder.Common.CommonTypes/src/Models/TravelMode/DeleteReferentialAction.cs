/*
 * Serializable action taken on dependent rows when a referenced row is deleted: none, cascade or
 * set null.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode
{
    [DataContract]
    [IsScriptRelevant]
    public enum DeleteReferentialAction
    {
        [EnumMember]
        NoAction,
        [EnumMember]
        Cascade,
        [EnumMember]
        SetNull
    }
}
