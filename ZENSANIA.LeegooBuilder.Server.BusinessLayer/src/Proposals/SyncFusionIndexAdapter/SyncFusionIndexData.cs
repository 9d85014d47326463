using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals.SyncFusionIndexAdapter
{
    /// <summary>The index data the grid gets: one entry per master proposal with its lookup value.</summary>
    public class SyncFusionIndexData
    {
        public List<SyncFusionIndexEntry> Master { get; } = new List<SyncFusionIndexEntry>();
    }

    public class SyncFusionIndexEntry
    {
        public int Index { get; set; }
        public SyncFusionIndexLookup Value { get; set; }
    }

    public class SyncFusionIndexLookup
    {
        public ProposalIndexId Value { get; set; }
        public string LookupValue { get; set; }
    }
}
