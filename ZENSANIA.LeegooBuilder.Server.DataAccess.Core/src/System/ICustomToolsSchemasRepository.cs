namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    using global::System;
    using global::System.Collections.Generic;

    /// <summary>
    /// Defines the methods, properties and events for the CustomToolsSchemas repository objects.
    /// </summary>
    public interface ICustomToolsSchemasRepository : IBaseRepository
    {
        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        CustomToolsSchemaItem LoadByPrimaryKey(Guid primaryKey);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        CustomToolsSchemaItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

        /// <summary>
        /// Saves the changes for the specified object.
        /// </summary>
        CoreErrorInfo Save(CustomToolsSchemaItem customToolsSchemaItem);

        /// <summary>
        /// Saves the changes.
        /// </summary>
        CoreErrorInfo Save(IList<CustomToolsSchemaItem> customToolsSchemaItem);
    }
}
