using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Projects;
using Project = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Project;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Projects
{
    public partial class ProjectService
    {
        // The sibling and sub-project loads of the index search: no filter, no query settings,
        // basic loading only, and no parent or sibling loading of their own.
        private readonly GetProjectListArgs _getProjectLightenedParameter = new GetProjectListArgs
        {
            FilterCriteria = new FilterControlItemValues(),
            LoadingFlags = ProjectLoadingFlags.None,
            LoadParentProjects = false,
            LoadSiblingProjects = false,
        };

        public async Task<Result<Project>> GetProjectAsync(GetProjectArgs parameter)
        {
            // Loads the one project through the list query; a project that is not found (or not
            // visible to the user) is an error.
            var args = new GetProjectListArgs
            {
                LoadingFlags = parameter.LoadingFlags,
                ExplicitIds = [parameter.InternalProjectID],
                LoadRoleBasedPermittedProjects = parameter.LoadRoleBasedPermittedProjects,
            };
            var result = await GetProjectListAsync(args);
            if (!result.Successful)
            {
                return new Error<Project>(result);
            }
            var project = result.Value?.Value?.FirstOrDefault();
            if (project == null)
            {
                return new Error<Project>($"Project with ID {parameter.InternalProjectID} not found");
            }
            return new Ok<Project>(project);
        }

        // One level of sub-projects of the given project, loaded with the lightened parameter;
        // null when the load fails.
        private async Task<List<Project>> GetSubProjectListAsync(Project project, int skip, int take)
        {
            var args = new GetProjectListArgs
            {
                FilterCriteria = _getProjectLightenedParameter.FilterCriteria,
                ParentProjectId = project.InternalProjectID,
                LoadingFlags = _getProjectLightenedParameter.LoadingFlags,
            };
            var result = await GetSubProjectListAsync(args, skip, take);
            return result.Successful ? result.Value?.Value : null;
        }
    }
}
