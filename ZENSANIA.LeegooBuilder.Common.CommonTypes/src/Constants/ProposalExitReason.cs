namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants
{
    /// <summary>
    /// Why a proposal was left.
    /// </summary>
    public enum ProposalExitReason
    {
        NavigatedAway,
        ProposalClosed,
        ProposalChanged,
        ApplicationClosing
    }
}
