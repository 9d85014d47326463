namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    using global::System;
    using global::System.Collections.Generic;

    /// <summary>
    /// Defines the methods, properties and events for the ComplementTables repository objects.
    /// </summary>
    public interface IComplementTablesRepository : IBaseRepository
    {
        /// <summary>
        /// Gibt alle definierten Ergänzungstabellen zurück.
        /// </summary>
        ComplementTables LoadAllComplementTables();

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        ComplementTableItem LoadByPrimaryKey(Guid primaryKey);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        ComplementTableItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

        /// <summary>
        /// Saves the changes for the specified object.
        /// </summary>
        CoreErrorInfo Save(ComplementTableItem complementTableItem);

        /// <summary>
        /// Saves the changes.
        /// </summary>
        CoreErrorInfo Save(IList<ComplementTableItem> complementTableItem);
    }
}
