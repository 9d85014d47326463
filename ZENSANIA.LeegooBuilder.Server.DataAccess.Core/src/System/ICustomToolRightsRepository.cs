#region CodeTemplates 5.0\CSharp_ClassesMethods.generator

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    using global::System;
    using global::System.Collections.Generic;

    /// <summary>
    /// Defines the methods, properties and events for the CustomToolRights repository objects.
    /// </summary>
    public interface ICustomToolRightsRepository : IBaseRepository
    {
        /// <summary>
        /// Liadet alle Userrights für alle Rollen und Tools. 
        /// ACHTUNG: Die liste ist sehr groß!
        /// </summary>
        CustomToolRights LoadRights();

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        CustomToolRight LoadByPrimaryKey(Guid primaryKey);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        CustomToolRight LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

        /// <summary>
        /// Saves the changes for the specified object.
        /// </summary>
        CoreErrorInfo Save(CustomToolRight customToolRight);

        /// <summary>
        /// Saves the changes.
        /// </summary>
        CoreErrorInfo Save(IList<CustomToolRight> customToolRight);
    }
}

#endregion CodeTemplates 5.0\CSharp_ClassesMethods.generator
