namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    using global::System;
    using global::System.Collections.Generic;

    /// <summary>
    /// Defines the methods, properties and events for the DatabasePermissions repository objects.
    /// </summary>
    public interface IDatabasePermissionsRepository : IBaseRepository
    {
        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        DatabasePermission LoadByPrimaryKey(Guid primaryKey);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        DatabasePermission LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

        /// <summary>
        /// Saves the changes for the specified object.
        /// </summary>
        CoreErrorInfo Save(DatabasePermission databasePermission);

        /// <summary>
        /// Saves the changes.
        /// </summary>
        CoreErrorInfo Save(IList<DatabasePermission> databasePermission);
    }
}
