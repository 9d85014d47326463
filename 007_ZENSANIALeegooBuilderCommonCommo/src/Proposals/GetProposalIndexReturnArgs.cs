namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Proposals
{
    /// <summary>
    /// Zero-based or one-based counting of Index is decided by the producer, not by this type.
    /// </summary>
    public class GetProposalIndexReturnArgs
    {
        public int Index { get; set; }
    }
}
