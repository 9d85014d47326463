namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    using global::System;
    using global::System.Collections.Generic;

    /// <summary>
    /// Defines the methods, properties and events for the ProposalCustomDefinitions repository objects.
    /// </summary>
    public interface IProposalCustomDefinitionsRepository : IBaseRepository
    {
        /// <summary>
        /// Creates a new ProposalCustomDefinition.
        /// </summary>
        ProposalCustomDefinitionItem NewProposalCustomDefinitionItem();

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        ProposalCustomDefinitionItem LoadByPrimaryKey(Guid primaryKey);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        ProposalCustomDefinitionItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

        /// <summary>
        /// Saves the changes for the specified object.
        /// </summary>
        CoreErrorInfo Save(ProposalCustomDefinitionItem proposalCustomDefinitionItem);

        /// <summary>
        /// Saves the changes.
        /// </summary>
        CoreErrorInfo Save(IList<ProposalCustomDefinitionItem> proposalCustomDefinitionItem);
    }
}
