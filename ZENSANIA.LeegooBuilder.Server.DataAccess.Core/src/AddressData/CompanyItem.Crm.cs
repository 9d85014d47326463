namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData
{
    public partial class CompanyItem
    {
        /// <summary>
        /// The company's id as text, null while the company has none.
        /// </summary>
        public string LeegooBuilderId => InternalCompanyID == Guid.Empty ? null : InternalCompanyID.ToString();

        /// <summary>
        /// The company number, the key of earlier versions.
        /// </summary>
        public string Lb9Id => CompanyID;
    }
}
