namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants
{
    /// <summary>
    /// How a new proposal is created.
    /// </summary>
    public enum NewProposalCreationMode
    {
        New,
        Copy,
        Appendix,
        FromConfiguration
    }
}
