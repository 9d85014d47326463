namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper
{
    /// <summary>
    /// Filter value of FilterProposal.IsTechnicalReleased.
    /// </summary>
    public enum IsTechnicalReleased
    {
        No = 0,
        Yes = 1
    }
}
