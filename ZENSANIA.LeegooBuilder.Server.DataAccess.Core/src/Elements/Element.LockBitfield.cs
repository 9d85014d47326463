namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
    public partial class Element
    {
        /// <summary>
        /// The element's release lock as stored in FIX: 1 = technically released, above 1 = released, else none.
        /// </summary>
        public int LockBitfield => IsFixed ?? 0;
    }
}
