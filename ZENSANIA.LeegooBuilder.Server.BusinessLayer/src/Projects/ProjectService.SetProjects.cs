/*
 * Saves projects in list order through SaveProject and stops at the first failure, returning its
 * error info. A null or empty list, or all saves succeeding, returns null.
 */
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Projects
{
    public partial class ProjectService
    {
        public CoreErrorInfo SetProjects(List<Project> projects)
        {
            foreach (var project in projects ?? new List<Project>())
            {
                var errorInfo = SaveProject(project);
                if (errorInfo != null)
                    return errorInfo;
            }

            return null;
        }
    }
}
