namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images
{
    using global::System;
    using global::System.Collections.Generic;

    /// <summary>
    /// Defines the methods, properties and events for the StammTemplates repository objects.
    /// </summary>
    public interface IStammTemplatesRepository : IBaseRepository
    {
        /// <summary>
        /// Gibt alle Texbausteine in der Tabelle zurück.
        /// </summary>
        StammTemplates LoadStammTemplates();

        /// <summary>
        /// Load by file name.
        /// </summary>
        StammTemplate LoadByFileName(string FileName);

        /// <summary>
        /// Gibt alle Texbausteine in der Tabelle zurück.
        /// </summary>
        StammTemplates LoadStammTemplatesHeader();

        /// <summary>
        /// Gibt Alle Vorlagen aus der Tabelle mit gleichem HashCode.
        /// </summary>
        StammTemplates GetTemplatesWithHashCode(string HashCode);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        StammTemplate LoadByPrimaryKey(Guid primaryKey);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        StammTemplate LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

        /// <summary>
        /// Saves the changes for the specified object.
        /// </summary>
        CoreErrorInfo Save(StammTemplate stammTemplate);

        /// <summary>
        /// Saves the changes.
        /// </summary>
        CoreErrorInfo Save(IList<StammTemplate> stammTemplate);
    }
}
