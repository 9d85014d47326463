namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    /// <summary>
    /// A project status that can be selected in the project filter; a project carries the names of its
    /// statuses in Project.Status.
    /// </summary>
    [Table("KONFIG_PROJEKT_STATUS", Schema = "dbo")]
    public class ProjectStatus
    {
        [Key]
        [Column("KONFIG_PROJEKT_STATUS_ID")]
        public Guid InternalProjectStatusID { get; set; }

        [Column("NAME")]
        public string Name { get; set; }
    }
}
