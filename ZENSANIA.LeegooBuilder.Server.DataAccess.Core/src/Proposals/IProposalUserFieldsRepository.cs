namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    using global::System;
    using global::System.Collections.Generic;

    /// <summary>
    /// Defines the methods, properties and events for the ProposalUserFields repository objects.
    /// </summary>
    public interface IProposalUserFieldsRepository : IBaseRepository
    {
        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        ProposalUserField LoadByPrimaryKey(Guid primaryKey);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        ProposalUserField LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

        /// <summary>
        /// Saves the changes for the specified object.
        /// </summary>
        CoreErrorInfo Save(ProposalUserField proposalUserField);

        /// <summary>
        /// Saves the changes.
        /// </summary>
        CoreErrorInfo Save(IList<ProposalUserField> proposalUserField);
    }
}
