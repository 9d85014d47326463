namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    using global::System;
    using global::System.Collections.Generic;

    /// <summary>
    /// Defines the methods, properties and events for the CustomTools repository objects.
    /// </summary>
    public interface ICustomToolsRepository : IBaseRepository
    {
        /// <summary>
        /// Ladet Zusatzprogramme mit minimalen Daten
        /// </summary>
        TrackableCollection<CustomTool> LoadHeaders();

        /// <summary>
        /// Gibt alle Custom-Tools-Definitionen zurück.
        /// </summary>
        CustomTools LoadCustomTools();

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        CustomTool LoadByPrimaryKey(Guid primaryKey);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        CustomTool LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

        /// <summary>
        /// Saves the changes for the specified object.
        /// </summary>
        CoreErrorInfo Save(CustomTool customTool);

        /// <summary>
        /// Saves the changes.
        /// </summary>
        CoreErrorInfo Save(CustomTools customTools);
    }
}
