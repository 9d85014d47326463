/*
 * Carries the ID of a project to load, its loading flags and a role-based permission switch.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    public class GetProjectArgs
    {
        public GetProjectArgs()
        {
        }

        /// <summary>
        /// LoadingFlags defaults to All here, while the empty constructor leaves it at the enum's
        /// zero value.
        /// </summary>
        public GetProjectArgs(Guid internalProjectId, ProjectLoadingFlags loadingFlags = CommonTypes.Enums.ProjectLoadingFlags.All)
        {
            this.InternalProjectID = internalProjectId;
            this.LoadingFlags = loadingFlags;
        }

        public Guid InternalProjectID { get; set; }

        public ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums.ProjectLoadingFlags LoadingFlags { get; set; }

        public bool LoadRoleBasedPermittedProjects { get; set; }
    }
}
