/*
 * Carries a flat, serializable summary of a project, filled from a Project entity through
 * AssignFromProject. Only properties marked DataMember take part in data contract serialization,
 * so IsFavorite and the derived IsLocked and InternalProjectIDNullable are not transferred.
 * Setters raise no notifications. AssignFromProject raises a single PropertyChanged with an empty
 * name after copying, which WPF bindings treat as a change to all properties.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using System.ComponentModel;
using System.Runtime.Serialization;

// Die ProjectInfo-Klasse wird ausschließlich benutzt, um Transaktionen für Projekte zu sparen.

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    /// <summary>
    /// A list type for passing several ProjectInfo values together.
    /// </summary>
    [DataContract]
    public class ProjectInfos :List<ProjectInfo>
    { }

    [DataContract]
    public class ProjectInfo : INotifyPropertyChanged, IProjectInfo
    {
        [DataMember]
        public Guid InternalProjectID { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public Guid? ParentID { get; set; }


        /// <summary>
        /// Maps Guid.Empty to null, so an unset id reads as no id.
        /// </summary>
        public Guid? InternalProjectIDNullable
        {
            get
            {
                return InternalProjectID == Guid.Empty ? null : InternalProjectID;
            }
        }
        [DataMember]
        public string ProjectID { get; set; }
        [DataMember]
        public DateTime? ProjectDate { get; set; }
        [DataMember]
        public int? InstallationCountry { get; set; }
        [DataMember]
        public string ProjectCode { get; set; }
        [DataMember]
        public string CustomerName { get; set; }
        [DataMember]
        public Guid? CustomerID { get; set; }
        [DataMember]
        public int? BusinessField { get; set; }
        [DataMember]
        public string SupplierName { get; set; }
        [DataMember]
        public Guid? SupplierId { get; set; }
        [DataMember]
        public Guid? Creator { get; set; }
        [DataMember]
        public int? ProjectType { get; set; }
        [DataMember]
        public string Note { get; set; }
        [DataMember]
        public Guid? OwnerID { get; set; }
        public bool? IsFavorite { get; set; }

        // Für MDI-Layout (View für Project erstellen)
        public ProjectInfo(Project project)
        {
            AssignFromProject(project);
        }

        [DataMember]
        public Dictionary<string, string> ProjectPropertyAndValueList { get; set; }
        [DataMember]
        public Guid? LockUserID { get; set; }
        /// <summary>
        /// True whenever LockUserID holds any user id.
        /// </summary>
        public bool IsLocked => LockUserID.HasValue;

        public void AssignFromProject(Project project)
        {
            // A null project leaves every property unchanged and raises no notification.
            if (project == null) return;

            InternalProjectID = project.InternalProjectID;
            Description = project.Description;
            ParentID = project.ParentID;
            ProjectID = project.ProjectID;
            ProjectDate = project.ProjectDate;
            InstallationCountry = project.InstallationCountry;
            ProjectCode = project.ProjectCode;
            // Customer name and id come from Company2, and supplier name and id come from
            // Company1; a name stays null when that related company is null.
            CustomerName = project.Company2?.Name1;
            BusinessField = project.BusinessField;
            SupplierName = project.Company1?.Name1;
            Creator = project.CreatorID;
            ProjectType = project.ProjectType;
            Note = project.Note;
            OwnerID = project.OwnerID;
            SupplierId = project.Company1ID;
            CustomerID = project.Company2ID;
            IsFavorite = project.IsFavorite;

            SendPropertyChanged("");
        }


        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void SendPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public override string ToString()
        {
            // Gives "P-7 [Hall]" when a description exists, otherwise just the ProjectID, which
            // may itself be null.
            if (!string.IsNullOrEmpty(Description))
            {
                return $"{ProjectID} [{Description}]";
            }
            return ProjectID;
        }
    }
}
