namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;


    /// <summary>Data Filter for a company page</summary>
    public interface IDataFilterCompanyBase : IDataFilter
    {
        #region Properties

        /// <summary>Source data for Country</summary>
        object CountrySource { get; }


        /// <summary>Source data for Company Type</summary>
        object CompanyTypeSource { get; }

        #endregion
    }
}
