using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    /// <summary>The postal code of a company (view over STAMM_FIRMA).</summary>
    public class ForeignCompanyOnlyPostalData
    {
        public Guid InternalForeignCompanyID { get; set; }
        public string PostalCode { get; set; }
    }
}
