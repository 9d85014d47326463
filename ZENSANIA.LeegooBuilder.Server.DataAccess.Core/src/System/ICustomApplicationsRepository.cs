namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    using global::System;
    using global::System.Collections.Generic;

    /// <summary>
    /// Defines the methods, properties and events for the CustomApplications repository objects.
    /// </summary>
    public interface ICustomApplicationsRepository : IBaseRepository
    {
        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        CustomApplication LoadByPrimaryKey(Guid primaryKey);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        CustomApplication LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

        /// <summary>
        /// Saves the changes for the specified object.
        /// </summary>
        CoreErrorInfo Save(CustomApplication customApplication);

        /// <summary>
        /// Saves the changes.
        /// </summary>
        CoreErrorInfo Save(IList<CustomApplication> customApplication);
    }
}
