/*
 * Holds the project id, number and version that a proposal list row points to. The SysAdminProject
 * constructor copies exactly those three values, and the parameterless one leaves them at their
 * defaults.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    /// <summary>Identifies the project a proposal of the list view belongs to.</summary>
    public class ProjectKey
    {
        public ProjectKey()
        {
        }

        public ProjectKey(SysAdminProject project)
        {
            InternalProjectID = project.InternalProjectID;
            ProjectNumber = project.ProjectNumber;
            ProjectVersion = project.ProjectVersion;
        }

        public Guid InternalProjectID { get; set; }
        public string ProjectNumber { get; set; }
        public int? ProjectVersion { get; set; }
    }
}
