namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects
{
    using global::System;
    using global::System.Collections.Generic;

    /// <summary>
    /// Defines the methods, properties and events for the ProjectCustomDefinitionValues repository objects.
    /// </summary>
    public interface IProjectCustomDefinitionValuesRepository : IBaseRepository
    {
        /// <summary>
        /// Loads the projectCustomDefinitionValues from database. Filter by project.
        /// Loads the translations with specific language or fallback to the system language.
        /// </summary>
        /// <param name="projectID">The specific projectId to filter.</param>
        /// <param name="language">The specific language to filter.</param>
        /// <returns>Returns a collection of the loaded ProjectCustomDefinitionValue objects.</returns>
        ProjectCustomDefinitionValues LoadByProjectID(Guid projectID, string language);

        /// <summary>
        /// Creates a new ProjectCustomDefinitionValueItem with default system language.
        /// </summary>
        ProjectCustomDefinitionValueItem NewProjectCustomDefinitionValueItem(Guid projectID);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        ProjectCustomDefinitionValueItem LoadByPrimaryKey(Guid primaryKey);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        ProjectCustomDefinitionValueItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

        /// <summary>
        /// Saves the changes for the specified object.
        /// </summary>
        CoreErrorInfo Save(ProjectCustomDefinitionValueItem projectCustomDefinitionValueItem);

        /// <summary>
        /// Saves the changes.
        /// </summary>
        CoreErrorInfo Save(IList<ProjectCustomDefinitionValueItem> projectCustomDefinitionValueItem);
    }
}
