/*
 * Request and response contracts for four event-log operations: raising an event, reading events
 * through a filter, deleting events by id, and removing events by age. Each request type has a
 * matching return type. Of the four return types, only GetEventsReturnParameter carries data, a
 * list of TracelogDto entries. Only the Invoke, GetEvents and RemoveEvents requests have
 * constructors. Every other member is filled by the caller or by data-contract deserialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class InvokeEventParameter
    {
        #region Properties

        [DataMember]
        public NotificationEvent EventType { get; set; }

        [DataMember]
        public Guid UserId { get; set; }
        [DataMember]
        public EventSeverity Severity { get; set; }

        [DataMember]
        public string Reference { get; set; }

        [DataMember]
        public string Host { get; set; }

        [DataMember]
        public EventOrigin Origin { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public Dictionary<string, string> DebugInformations { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Sets only severity and origin. Every other member keeps its default: UserId is
        /// Guid.Empty, and the strings and DebugInformations stay null until assigned.
        /// </summary>
        public InvokeEventParameter(EventSeverity severity, EventOrigin origin)
        {
            Severity = severity;
            Origin = origin;
        }

        #endregion
    }

    [DataContract]
    public class InvokeEventReturnParameter
    {
    }

    [DataContract]
    public class GetEventsParameter
    {
        [DataMember]
        public EventsFilter EventsFilter { get; set; }

        /// <summary>
        /// Nullable, unlike InvokeEventParameter.UserId. The constructor leaves it null unless a
        /// user id is passed.
        /// </summary>
        [DataMember]
        public Guid? UserId { get; set; }

        public GetEventsParameter(EventsFilter eventsFilter, Guid? userId = null)
        {
            EventsFilter = eventsFilter;
            UserId = userId;
        }
    }

    [DataContract]
    public class GetEventsReturnParameter
    {
        [DataMember]
        public List<TracelogDto> TracelogEntries { get; set; }
    }

    [DataContract]
    public class RemoveEventsParameter
    {
        #region Properties

        [DataMember]
        public List<Guid> EventIdsToDelete { get; set; }

        #endregion

        #region Constructor

        public RemoveEventsParameter(List<Guid> eventIdsToDelete)
        {
            EventIdsToDelete = eventIdsToDelete;
        }

        #endregion
    }

    public class RemoveEventsReturnParameter
    {
    }

    [DataContract]
    public class CleanupEventsParameter
    {
        #region Properties

        [DataMember]
        public DateTime? OlderThanDate { get; set; }

        #endregion
    }

    public class CleanupEventsReturnParameter
    {
    }

}
