using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using EntityProject = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Project;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class LoadProjectsArgs
{
    /// <summary>
    /// Gets or sets the projects.
    /// </summary>
    /// <value>
    /// The projects.
    /// </value>
    public IQueryable<Project> Projects { get; set; }
    /// <summary>
    /// The current schema name is passed along so a hook can filter by schema.
    /// </summary>
    public string CurrentSchemaName { get; set; }
}

/// <summary>
/// The Ef variant carries the entity project type rather than the data-access project.
/// </summary>
public class LoadProjectsEfArgs
{
    /// <summary>
    /// Gets or sets the projects.
    /// </summary>
    /// <value>
    /// The projects.
    /// </value>
    public IQueryable<EntityProject> Projects { get; set; }
}

public class LoadProjectsReturnArgs
{
    /// <summary>
    /// Gets or sets the filtered projects.
    /// </summary>
    /// <value>
    /// The filtered projects.
    /// </value>
    public IQueryable<Project> FilteredProjects { get; set; }
}

/// <summary>
/// Results must match the entity type of LoadProjectsEfArgs, not that of LoadProjectsReturnArgs.
/// </summary>
public class LoadProjectsEfReturnArgs
{
    /// <summary>
    /// Gets or sets the filtered projects.
    /// </summary>
    /// <value>
    /// The filtered projects.
    /// </value>
    public IQueryable<EntityProject> FilteredProjects { get; set; }
}
