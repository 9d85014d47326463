namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects
{
    using global::System;
    using global::System.Collections.Generic;

    /// <summary>
    /// Defines the methods, properties and events for the FavoriteProjects repository objects.
    /// </summary>
    public interface IFavoriteProjectsRepository : IBaseRepository
    {
        /// <summary>
        /// Load favorite projects of user.
        /// </summary>
        FavoriteProjects LoadByUserId(Guid userId);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        FavoriteProject LoadByPrimaryKey(Guid primaryKey);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        FavoriteProject LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

        /// <summary>
        /// Saves the changes for the specified object.
        /// </summary>
        CoreErrorInfo Save(FavoriteProject favoriteProject);

        /// <summary>
        /// Saves the changes.
        /// </summary>
        CoreErrorInfo Save(IList<FavoriteProject> favoriteProject);
    }
}
