using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Proposals
{
    /// <summary>One row of the proposal index: its position, the proposal, its number as key and the number shown.</summary>
    public class ProposalsIndexData
    {
        public int Index { get; set; }
        public Guid InternalProposalID { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
