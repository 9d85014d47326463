namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects
{
    /// <summary>
    /// The administrative data of a project, read and written through the project's own columns.
    /// </summary>
    public class ProjectAdmin
    {
        private readonly Project _project;

        public ProjectAdmin(Project project)
        {
            _project = project;
        }

        /// <summary>
        /// The project's internal number: its project number (PRJNUM). Null while the project has not been
        /// created under a number.
        /// </summary>
        public string InternalNumber
        {
            get => _project.ProjectID;
            set => _project.ProjectID = value;
        }
    }
}
