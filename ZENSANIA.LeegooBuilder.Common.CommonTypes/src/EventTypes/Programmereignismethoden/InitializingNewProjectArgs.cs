using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class InitializingNewProjectArgs
{
    /// <inheritdoc />
    public override string ToString()
    {
        // Uses "n/a" so that logging never throws when no project is set.
        var projectId = Project == null ? "n/a" : Project.ProjectID;

        return $"Project = {projectId}";
    }

    #region Properties

    /// <summary>
    /// Gets or sets the project.
    /// </summary>
    /// <value>
    /// The project.
    /// </value>
    public Project Project { get; set; }

    #endregion
}
