using System.Text.Json.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects
{
    /// <summary>
    /// Members the CRM import uses when it creates a proposal for the project.
    /// </summary>
    public partial class Project
    {
        /// <summary>
        /// The project's administrative data (its internal number), over the project's own columns.
        /// </summary>
        [JsonIgnore]
        public ProjectAdmin ProjectAdmin => new ProjectAdmin(this);

        /// <summary>
        /// The model a new proposal of the project is created for, as the CRM assigns it (not stored with the project row).
        /// </summary>
        public string BorrowedModelID { get; set; }

        /// <summary>
        /// The colour variant of that model (not stored with the project row).
        /// </summary>
        public string BorrowedModelColorVariantID { get; set; }

        /// <summary>
        /// The showroom variant of that model (not stored with the project row).
        /// </summary>
        public string BorrowedModelShowroomVariantID { get; set; }
    }
}
