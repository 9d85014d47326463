namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects
{
    using global::System;
    using global::System.Collections.Generic;

    /// <summary>
    /// Defines the methods, properties and events for the ProjectCustomDefinitions repository objects.
    /// </summary>
    public interface IProjectCustomDefinitionsRepository : IBaseRepository
    {
        /// <summary>
        /// Creates a new ProjectCustomDefinition.
        /// </summary>
        ProjectCustomDefinitionItem NewProjectCustomDefinitionItem();

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        ProjectCustomDefinitionItem LoadByPrimaryKey(Guid primaryKey);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        ProjectCustomDefinitionItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

        /// <summary>
        /// Saves the changes for the specified object.
        /// </summary>
        CoreErrorInfo Save(ProjectCustomDefinitionItem projectCustomDefinitionItem);

        /// <summary>
        /// Saves the changes.
        /// </summary>
        CoreErrorInfo Save(IList<ProjectCustomDefinitionItem> projectCustomDefinitionItem);
    }
}
