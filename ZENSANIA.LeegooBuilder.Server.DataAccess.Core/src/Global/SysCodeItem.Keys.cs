namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global
{
    public partial class SysCodeItem
    {
        /// <summary>
        /// The code that identifies the item within its data group.
        /// </summary>
        public int? ID => Code;

        /// <summary>
        /// The item's key text (its short text).
        /// </summary>
        public string KeyItem => ShortText;
    }
}
