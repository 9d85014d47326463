/*
 * Serializable filter choice for event lists: no filter, by user, by PC, or by last event.
 */
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    [IsScriptRelevant]
    public enum EventsFilter
    {
        /// <summary>
        /// Only the first five members carry EnumMember. The aliases below reuse values 1 to 4; for
        /// example, OnlyMyMachineEvents equals ThisPC (2).
        /// </summary>
        [EnumMember]
        NoFilter,
        [EnumMember]
        ThisUser,
        [EnumMember]
        ThisPC,
        [EnumMember]
        LastEvent,
        [EnumMember]
        LastEventFromThisSession,
        // The names the server uses.
        OnlyCurrentUserEvents = ThisUser,
        OnlyMyMachineEvents = ThisPC,
        OnlyTheLastEvent = LastEvent,
        OnlyTheLastEventOfMyMachineAndUser = LastEventFromThisSession
    }
}
