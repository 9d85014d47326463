namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    using System.ComponentModel.DataAnnotations.Schema;

    public partial class FO_MERKMALDEFDICTIONARY
    {
        /// <summary>
        /// The attribute definition's ID as text, as DLF_MERKMAL.MERKMALID gives it.
        /// </summary>
        [NotMapped]
        public string MERKMALID => FO_MERKMALDEF_ID?.ToString();

        /// <summary>
        /// The translated description.
        /// </summary>
        [NotMapped]
        public string DEF => OBJTEXT;

        /// <summary>
        /// Kinds of translated text in the row (CommonTypes.Security.TextType flags): 1 = Description
        /// when OBJTEXT holds one, else none.
        /// </summary>
        [NotMapped]
        public int TyTransText => string.IsNullOrEmpty(OBJTEXT) ? 0 : 1;
    }
}
