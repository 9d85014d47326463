namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData
{
    public partial class PersonItem
    {
        /// <summary>
        /// The person's id as text, null while the person has none.
        /// </summary>
        public string LeegooBuilderId => InternalPersonID == Guid.Empty ? null : InternalPersonID.ToString();

        /// <summary>
        /// The person number, the key of earlier versions.
        /// </summary>
        public string Lb9Id => PersonID;
    }
}
