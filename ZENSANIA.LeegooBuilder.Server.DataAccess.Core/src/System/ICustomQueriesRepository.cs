namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    using global::System;
    using global::System.Collections.Generic;

    /// <summary>
    /// Defines the methods, properties and events for the CustomQueries repository objects.
    /// </summary>
    public interface ICustomQueriesRepository : IBaseRepository
    {
        /// <summary>
        /// Gibt alle Abfragen zurück.
        /// </summary>
        CustomQueries LoadAllCustomQueries();

        /// <summary>
        /// Gibt alle Abfragen des angegebenen Typs zurück.
        /// </summary>
        CustomQueries GetCustomQueriesByType(CustomQueryType queryType);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        CustomQuery LoadByPrimaryKey(Guid primaryKey);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        CustomQuery LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

        /// <summary>
        /// Saves the changes for the specified object.
        /// </summary>
        CoreErrorInfo Save(CustomQuery customQuery);

        /// <summary>
        /// Saves the changes.
        /// </summary>
        CoreErrorInfo Save(IList<CustomQuery> customQuery);
    }
}
