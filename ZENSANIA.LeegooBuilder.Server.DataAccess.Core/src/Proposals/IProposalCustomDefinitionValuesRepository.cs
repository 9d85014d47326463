namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    using global::System;
    using global::System.Collections.Generic;

    /// <summary>
    /// Defines the methods, properties and events for the ProposalCustomDefinitionValues repository objects.
    /// </summary>
    public interface IProposalCustomDefinitionValuesRepository : IBaseRepository
    {
        /// <summary>
        /// Loads the proposalCustomDefinitionValues from database.
        /// Filter only the given proposal.
        /// Looks up the existing translations for the proposal, which have either the given language or no language code (i.e. appliy to all languages).
        /// </summary>
        /// <param name="proposalID">The specific proposalId to filter.</param>
        /// <param name="language">The specific language to filter. If a specialized translation is found, this is also returned along the neutral proposals.</param>
        /// <returns>Returns a collection of the loaded ProposalCustomDefinitionValue objects.</returns>
        ProposalCustomDefinitionValues LoadByProposalID(Guid proposalID, string language);

        /// <summary>
        /// Creates a new ProposalCustomDefinitionValueItem with default system language.
        /// </summary>
        ProposalCustomDefinitionValueItem NewProposalCustomDefinitionValueItem(Guid proposalID);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        ProposalCustomDefinitionValueItem LoadByPrimaryKey(Guid primaryKey);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        ProposalCustomDefinitionValueItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

        /// <summary>
        /// Saves the changes for the specified object.
        /// </summary>
        CoreErrorInfo Save(ProposalCustomDefinitionValueItem proposalCustomDefinitionValueItem);

        /// <summary>
        /// Saves the changes.
        /// </summary>
        CoreErrorInfo Save(IList<ProposalCustomDefinitionValueItem> proposalCustomDefinitionValueItem);
    }
}
