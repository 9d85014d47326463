namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

    /// <summary>
    /// The value of a custom field for the object <see cref="ReferenceID"/> (a project when
    /// <see cref="SecondaryReferenceID"/> is null); one of the typed columns holds it, as the definition's
    /// creation type says.
    /// </summary>
    [Table("KONFIG_CUSTOMVALUE", Schema = "dbo")]
    public class CustomValueData
    {
        [Key]
        [Column("KONFIG_CUSTOMVALUE_ID")]
        public Guid CustomValueID { get; set; }

        [Column("REFERENCEID")]
        public Guid? ReferenceID { get; set; }

        [Column("SECONDARYREFERENCEID")]
        public Guid? SecondaryReferenceID { get; set; }

        [Column("KONFIG_PROJEKT_CUSTOMDEFINITION_ID")]
        public Guid? CustomValueDefinitionID { get; set; }

        public virtual ProjectCustomDefinitions CustomValueDefinition { get; set; }

        [Column("VALUE_INT")]
        public int? CustomValueInt { get; set; }

        [Column("VALUE_STRING")]
        public string CustomValueString { get; set; }

        [Column("VALUE_DATETIME")]
        public DateTime? CustomValueDateTime { get; set; }

        [Column("VALUE_BOOL")]
        public bool? CustomValueBool { get; set; }
    }
}
