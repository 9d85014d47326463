namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    using global::System;

    ///<summary>
    /// Indicates which companies are being loaded.
    ///</summary>
    [Flags]
    public enum LoadCompaniesSet
    {
        /// <summary>
        /// The company1ID field
        /// </summary>
        Company1ID = 0x1,

        /// <summary>
        /// The company2ID field
        /// </summary>
        Company2ID = 0x2,

        /// <summary>
        /// The company3ID field
        /// </summary>
        Company3ID = 0x4,

        /// <summary>
        /// The company4ID field
        /// </summary>
        Company4ID = 0x8,

        /// <summary>
        /// The RepresentativeCompanyID field
        /// </summary>
        RepresentativeCompanyID = 0x10,

        /// <summary>
        /// Load all company IDs
        /// </summary>
        All = Company1ID | Company2ID | Company3ID | Company4ID | RepresentativeCompanyID,
        // names the business layer uses
        Company1AndCompany2 = Company1ID | Company2ID,
    }
}
