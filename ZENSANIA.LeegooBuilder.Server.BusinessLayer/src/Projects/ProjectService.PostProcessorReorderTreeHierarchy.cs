using System;
using System.Collections.Generic;
using Project = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Project;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Projects
{
    public partial class ProjectService
    {
        /// <summary>
        /// Rebuilds the tree of a flat, completely loaded project list: each project is added to
        /// the SubProjects of its parent, and every project gets a (possibly empty) SubProjects list.
        /// </summary>
        private class PostProcessorReorderTreeHierarchy
        {
            public Dictionary<Guid, Project> materializedByIdForReorder;

            public void AddSubprojectsInformation(Project project)
            {
                project.SubProjects ??= new List<Project>();
                if (project.ParentID != null &&
                    materializedByIdForReorder.TryGetValue(project.ParentID.Value, out var parent))
                {
                    parent.SubProjects ??= new List<Project>();
                    parent.SubProjects.Add(project);
                }
            }
        }
    }
}
