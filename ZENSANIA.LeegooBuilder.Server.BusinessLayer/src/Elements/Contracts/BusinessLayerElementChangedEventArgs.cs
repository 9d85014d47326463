/*
 * Event payload naming the user and the internal IDs of the elements that changed.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Elements.Contracts
{
    public class BusinessLayerElementChangedEventArgs
    {
        public Guid UserId { get; }
        /// <summary>
        /// Unlike UserId, this property is settable, so the ID set can be replaced after
        /// construction.
        /// </summary>
        public IEnumerable<Guid> ChangedInternalElementIDs { get; set; }

        public BusinessLayerElementChangedEventArgs(Guid userId, IEnumerable<Guid> changedInternalElementIDs)
        {
            UserId = userId;
            ChangedInternalElementIDs = changedInternalElementIDs;
        }
    }
}
