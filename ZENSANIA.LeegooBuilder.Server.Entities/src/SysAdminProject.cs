/*
 * A flat project row of plain, mostly nullable properties with no behaviour of its own. The
 * ProjectKey constructor copies InternalProjectID, ProjectNumber and ProjectVersion from it. Some
 * names differ from similar fields of ProposalListView, such as CompanyIDValidityDate here and
 * CompanyIDValidityleDate there, so the two types do not line up by name alone.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    /// <summary>A project row of TBL_SYSADMIN_PROJECT, as proposal creation reads it.</summary>
    public class SysAdminProject
    {
        /// <summary>
        /// The only non-nullable field: a row without an id reads as Guid.Empty, and ProjectKey
        /// copies it as it is.
        /// </summary>
        public Guid InternalProjectID { get; set; }
        public string ProjectNumber { get; set; }
        /// <summary>
        /// ProjectKey keeps this nullable, so a project without a version yields a key without a
        /// version.
        /// </summary>
        public int? ProjectVersion { get; set; }
        public int? ProjectLevel { get; set; }
        public string ProjectPLAIdentificationNumber { get; set; }
        public string ProjectDescription { get; set; }
        public string ProjectNameSuggestion { get; set; }
        public string ExternalProjectNumber { get; set; }
        public string Currency { get; set; }
        public string SalesMarketingProgram { get; set; }
        public Guid? SalesMarketingProgramInternalID { get; set; }
        public string ForeignCompany { get; set; }
        public string ForeignCompanyIdentificationNumber { get; set; }
        public string ForeignCompaniesContact { get; set; }
        /// <summary>
        /// A Guid, like Consultant and ForeignCompanyEndUser; each of the three is followed by
        /// string description and contact fields.
        /// </summary>
        public Guid? Dealer { get; set; }
        public string DealerDescription { get; set; }
        public string DealerContract { get; set; }
        public Guid? Consultant { get; set; }
        public string ConsultantDescription { get; set; }
        public string ConsultantContact { get; set; }
        public Guid? ForeignCompanyEndUser { get; set; }
        public string ForeignCompanyEndUserDescription { get; set; }
        public string ForeignCompanyEndUserContact { get; set; }
        public string CompanyID { get; set; }
        public DateTime? CompanyIDValidityDate { get; set; }
        public bool? IsContractPartnerCompanyIDValid { get; set; }
        public string TaxIDOfLANDExporter { get; set; }
        public DateTime? TaxIDOfLANDExporterValidityDate { get; set; }
        public bool? IsTaxIDOfLANDExporterValid { get; set; }
        public string TaxIDOfCustomer { get; set; }
        public DateTime? TaxIDOfCustomerValidityDate { get; set; }
        public bool? IsTaxIDOfCustomerValid { get; set; }
        public string TaxIDOfFLRINTER { get; set; }
        public DateTime? TaxIDOfFLRINTERValidityDate { get; set; }
        public bool? IsTaxIDOfFLRINTERValid { get; set; }
    }
}
