namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    /// <summary>
    /// One row of KONFIG_CUSTOMVALUE (the set Entity.CustomValues); its typed value is <see cref="Value"/>,
    /// which shares the row.
    /// </summary>
    [Table("KONFIG_CUSTOMVALUE", Schema = "dbo")]
    public class CustomValueRow
    {
        [Key]
        [Column("KONFIG_CUSTOMVALUE_ID")]
        public Guid CustomValueID { get; set; }

        public virtual CustomValueData Value { get; set; }
    }
}
