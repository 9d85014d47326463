namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    using global::System.Collections.Generic;

    /// <summary>
    /// Defines the methods, properties and events for the ProposalSelectionResponse repository objects.
    /// </summary>
    public interface IProposalSelectionRepository : IBaseRepository
    {
        /// <summary>
        /// Language defaults to null here when omitted.
        /// </summary>
        FindAttributeInfos FindAttributesByDescription(string description, string language = null);

        /// <summary>
        /// Here language has no default and must always be passed.
        /// </summary>
        FindAttributeValueInfos GetAttributeValuesByName(string attributeName, string language);
    }
}
