namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using Microsoft.EntityFrameworkCore;
    using System.ComponentModel.DataAnnotations.Schema;

    /// <summary>
    /// Attribute definitions by ID as text (view over FO_MERKMALDEF): MERKMALID is the lower-case
    /// FO_MERKMALDEF_ID, DEF its description.
    /// </summary>
    [Keyless]
    [Table("DLF_MERKMAL", Schema = "dbo")]
    public partial class DLF_MERKMAL
    {
        public string MERKMALID { get; set; }
        public string DEF { get; set; }
    }
}
