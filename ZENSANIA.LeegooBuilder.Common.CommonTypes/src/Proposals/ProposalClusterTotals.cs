namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Proposals
{
    /// <summary>Counts of the proposal index: the listed proposals, the master proposals and the position of the selected row.</summary>
    public class ProposalClusterTotals
    {
        public int ProposalCount { get; set; }
        public int MasterProposalCount { get; set; }
        public int? SelectedItemAtIndex { get; set; }
    }
}
