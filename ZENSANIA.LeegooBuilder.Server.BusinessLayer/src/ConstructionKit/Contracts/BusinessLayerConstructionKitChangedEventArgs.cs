/*
 * Event payload naming a user and two ID sequences: changed master structures and added rule
 * headers. All three are set once in the constructor and are read-only afterwards.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConstructionKit.Contracts;

public class BusinessLayerConstructionKitChangedEventArgs
{
    /// <summary>
    /// The sequences are stored as passed, with no null check.
    /// </summary>
    public BusinessLayerConstructionKitChangedEventArgs(Guid userId, IEnumerable<Guid> changedMasterStructureIDs, IEnumerable<Guid> addedRuleHeaderIDs)
    {
        UserId = userId;
        ChangedMasterStructureIDs = changedMasterStructureIDs;
        AddedRuleHeaderIDs = addedRuleHeaderIDs;
    }

    public Guid UserId { get; }

    public IEnumerable<Guid> ChangedMasterStructureIDs { get; }

    public IEnumerable<Guid> AddedRuleHeaderIDs { get; }
}
