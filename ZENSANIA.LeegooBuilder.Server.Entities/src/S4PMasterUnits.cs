namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    /// <summary>
    /// Long text keys per language, one column per text type code (LONGTEXT_n), either for one
    /// proposal, for one customer, or (both null) as the default.
    /// </summary>
    [Table("S4PMasterUnits", Schema = "dbo")]
    public partial class S4PMasterUnits
    {
        [Key]
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> ProposalDataID { get; set; }
        public Nullable<System.Guid> CustomerID { get; set; }
        public string Language { get; set; }
        public string LONGTEXT_1 { get; set; }
        public string LONGTEXT_2 { get; set; }
        public string LONGTEXT_3 { get; set; }
        public string LONGTEXT_4 { get; set; }
        public string LONGTEXT_5 { get; set; }
    }
}
