using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using Project = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.Project;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway
{
    public partial class CrmGatewayService
    {
        /// <summary>
        /// A project without an internal number has not been created under a number. It is replaced by a project
        /// that the project service creates, under the ID the CreateNewProjectId event gives (else the CRM's ID of the
        /// project), and that takes over the given project's values.
        /// </summary>
        private Project CreateAnother(Project project, IProjectService projectService)
        {
            var newProjectId = _programEventService.GenerateNewProjectId(new CreateNewProjectIdArgs { Project = project }, out _);
            if (string.IsNullOrEmpty(newProjectId))
                newProjectId = project.ExternalId;
            if (string.IsNullOrEmpty(newProjectId))
                throw new BusinessLayerException("No project ID could be generated for the project to be created.");

            var newProject = projectService.CreateNewProject(newProjectId, out var errorMessageInfo);
            if (newProject == null)
                throw new BusinessLayerException(errorMessageInfo?.MessageText);

            newProject.Description = project.Description;
            newProject.Description2 = project.Description2;
            newProject.BusinessField = project.BusinessField;
            newProject.ParentID = project.ParentID;
            newProject.ProjectType = project.ProjectType;
            newProject.Note = project.Note;
            newProject.ProjectCode = project.ProjectCode;
            newProject.Company1ID = project.Company1ID;
            newProject.Company2ID = project.Company2ID;
            newProject.OwnerID = project.OwnerID;
            newProject.InstallationCountry = project.InstallationCountry;
            newProject.ExternalId = project.ExternalId;
            newProject.BorrowedModelID = project.BorrowedModelID;
            newProject.BorrowedModelColorVariantID = project.BorrowedModelColorVariantID;
            newProject.BorrowedModelShowroomVariantID = project.BorrowedModelShowroomVariantID;

            var errorInfo = projectService.SaveProject(newProject);
            if (errorInfo != null)
                throw new BusinessLayerException(errorInfo.Message);

            return newProject;
        }
    }
}
