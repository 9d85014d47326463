namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    using global::System;
    using global::System.Collections.Generic;

    /// <summary>
    /// Defines the methods, properties and events for the FavoriteProposals repository objects.
    /// </summary>
    public interface IFavoriteProposalsRepository : IBaseRepository
    {
        /// <summary>
        /// Load favorite proposals of user.
        /// </summary>
        FavoriteProposals LoadByUserId(Guid userId);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        FavoriteProposal LoadByPrimaryKey(Guid primaryKey);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        FavoriteProposal LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

        /// <summary>
        /// Saves the changes for the specified object.
        /// </summary>
        CoreErrorInfo Save(FavoriteProposal favoriteProposal);

        /// <summary>
        /// Saves the changes.
        /// </summary>
        CoreErrorInfo Save(IList<FavoriteProposal> favoriteProposal);
    }
}
