namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Proposals
{
    /// <summary>
    /// Zero-based or one-based counting of Index is decided by the producer, not by this type.
    /// </summary>
    public class GetProposalIndexReturnArgs
    {
        public int Index { get; set; }
        /// <summary>The index rows of the proposal list, each proposal number with its lookup value.</summary>
        public JsonArrayWrapper<ProposalsIndexData> IndexData { get; set; }
        public System.Guid? CurrentProposal { get; set; }
        public ProposalClusterTotals Totals { get; set; }
    }
}
