/*
 * ESP error states; every member has EnumMember, so each one can cross the data contract.
 */
using System.Runtime.Serialization; 

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{ 
    [DataContract]
    public enum EspError
    {
        [EnumMember]
        None, 
        [EnumMember]
        EspNotOnline, 
        [EnumMember]
        EspTransferError, 
        [EnumMember]
        Unknown
    } 
}
