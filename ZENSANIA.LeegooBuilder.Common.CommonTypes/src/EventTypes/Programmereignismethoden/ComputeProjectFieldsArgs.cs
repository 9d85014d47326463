using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProjectHelper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

/// <summary>
/// Arguments for a hook that recomputes project fields after one project property changed.
/// </summary>
public class ComputeProjectFieldsArgs
{

    /// <summary>
    /// A null project prints "n/a" and a null item list counts as zero; the changed property name
    /// is printed as is, even when null.
    /// </summary>
    public override string ToString()
    {
        var projectStr = Project == null ? "n/a" : Project.ProjectID;
        return $"Project = {projectStr}, " +
          $"ChangedPropertyName = {ChangedPropertyName}, " +
          $"ProjectControlItemInfos.Count = {ProjectControlItemInfos?.Count ?? 0}";
    }
    public Project Project { get; set; } // the current project
    public string ChangedPropertyName { get; set; } // The project changed event belongs to this project item
    public List<ProjectControlItemInfo> ProjectControlItemInfos { get; set; } // All project items that should be checked

    public Project ParentProject { get; set; } // Hierarchically superior project
}
