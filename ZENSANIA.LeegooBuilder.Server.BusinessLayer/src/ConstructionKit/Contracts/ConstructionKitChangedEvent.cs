/*
 * Declares a Prism pub/sub event whose immutable payload names the user and session that changed
 * the construction kit and the IDs of the changed master structures.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConstructionKit.Contracts
{
    using System;
    using System.Collections.Generic;

    using Prism.Events;

    internal class ConstructionKitChangedEvent : PubSubEvent<ConstructionKitChangedEventArgs>
    {
    }

    public class ConstructionKitChangedEventArgs
    {
        public Guid UserId { get; }

        public string SessionId { get; }

        /// <summary>
        /// Holds the sequence passed in, so a lazily built sequence runs again on each enumeration.
        /// </summary>
        public IEnumerable<Guid> ChangedMasterStructureIDs { get; }

        public ConstructionKitChangedEventArgs(Guid userId, string sessionId, IEnumerable<Guid> changedMasterStructureIDs)
        {
            UserId = userId;
            SessionId = sessionId;
            ChangedMasterStructureIDs = changedMasterStructureIDs;
        }
    }
}
