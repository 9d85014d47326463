/*
 * A flat row for the proposal list: it extends Proposal with project, partner, tax-ID, user and
 * tender fields, kept as plain, mostly nullable properties. Two members hide base members with
 * new. InternalProposalID exposes the base ID as Guid?, and Project keeps a ProjectKey in a
 * private field while mirroring its id into InternalProjectID. Because they are hidden and not
 * overridden, code that holds the row as a Proposal reads the base InternalProposalID directly.
 * Project is NotMapped, so Entity Framework leaves it out of the model and only InternalProjectID
 * is persisted.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    /// <summary>A proposal row of the proposal list with the project and partner data copied onto it at creation.</summary>
    public class ProposalListView : Proposal
    {
        /// <summary>The key of the row; the same value as the proposal's InternalProposalID.</summary>
        public new Guid? InternalProposalID
        {
            get => base.InternalProposalID;
            // Null is stored as Guid.Empty, so after InternalProposalID = null the getter returns
            // Guid.Empty, not null; a check for a missing key has to test for Guid.Empty.
            set => base.InternalProposalID = value ?? Guid.Empty;
        }

        /// <summary>The project of the row; setting it also sets InternalProjectID.</summary>
        [NotMapped]
        public new ProjectKey Project
        {
            // Returns only what the setter last stored and is not rebuilt from InternalProjectID,
            // so a row that only has InternalProjectID filled reads null here.
            get => _project;
            set
            {
                _project = value;
                // A null key also clears InternalProjectID; otherwise InternalProjectID takes the
                // key's id. Setting InternalProjectID directly does not touch _project, so the two
                // can drift apart.
                InternalProjectID = value?.InternalProjectID;
            }
        }

        /// <summary>
        /// Backing store for Project; only its setter writes it.
        /// </summary>
        private ProjectKey _project;

        public Guid? SalesMarketingProgramInternalID { get; set; }
        public string SalesMarketingProgram { get; set; }
        public string OfferCurrency { get; set; }
        public string ExternalProjectNumber { get; set; }
        public string ForeignCompany { get; set; }
        public string ForeignCompanyIdentificationNumber { get; set; }
        /// <summary>
        /// Named ContractPartner here, while SysAdminProject names its similar field
        /// ForeignCompaniesContact; dealer, consultant and end user differ in the same way.
        /// </summary>
        public string ForeignCompaniesContractPartner { get; set; }
        public string ProjectDescription { get; set; }
        public string ProjectIdentificationNumber { get; set; }
        /// <summary>
        /// Holds a Guid, as do ConsultantIdentificationNumber and
        /// ForeignCompanyEndUserIdentificationNumber, while ForeignCompanyIdentificationNumber
        /// above is a string.
        /// </summary>
        public Guid? DealerIdentificationNumber { get; set; }
        public string DealerPostalCode { get; set; }
        public string DealerDescription { get; set; }
        public string DealerContractPartner { get; set; }
        public Guid? ConsultantIdentificationNumber { get; set; }
        public string ConsultantPostalCode { get; set; }
        public string ConsultantDescription { get; set; }
        public string ConsultantContractPartner { get; set; }
        public Guid? ForeignCompanyEndUserIdentificationNumber { get; set; }
        public string ForeignCompanyEndUserPostalCode { get; set; }
        public string ForeignCompanyEndUserDescription { get; set; }
        public string ForeignCompanyEndUserContractPartner { get; set; }
        public string ProposalNameSuggestion { get; set; }
        public string ProposalName { get; set; }
        public string CompanyID { get; set; }
        /// <summary>
        /// Spelled as here; any code that copies SysAdminProject.CompanyIDValidityDate into this
        /// row has to use this exact name.
        /// </summary>
        public DateTime? CompanyIDValidityleDate { get; set; }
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
        public string VariableCurrency { get; set; }
        public DateTime? OfferDate { get; set; }
        public DateTime? ProposalValidUntil { get; set; }
        public string ProposalNumber { get; set; }
        public int? ProposalVersion { get; set; }
        public string SetupLanguage { get; set; }
        public int? ConfigurationEditStatus { get; set; }
        public int? ConfigurationStatus { get; set; }
        public int? ProposalValidityStatusCode { get; set; }
        public decimal? EstimatedSalesValue { get; set; }
        public string NegotiationStatus { get; set; }
        public int? TargetYear { get; set; }
        public string ExternalProposalNumber { get; set; }
        public string UserName { get; set; }
        public string UserFirstName { get; set; }
        public string UserLastName { get; set; }
        public string UserEmail { get; set; }
        public bool? IsChangedBasePrototype { get; set; }
        public bool? ProcessingInformationIt { get; set; }
        public bool? ProcessingInformationUserManual { get; set; }
        public decimal? TotalProposalValue { get; set; }
        public decimal? SalesMarginAtTotalProposalValue { get; set; }
        public bool? ContributetToRestructuringFund { get; set; }
        public bool? AllowProductGroupsToBeExtendend { get; set; }
        public bool? AllowProductGroupsToBeRestricted { get; set; }
        public string MasterProposalNumber { get; set; }
        public string NameOfTender { get; set; }
        public string PlaIdentificationNumber { get; set; }
        public string ZPLIdNumber { get; set; }
        public bool? IsUsingGlobalPLAAssortment { get; set; }
        public bool? IsUsingGlobalComponentList { get; set; }
        public bool? IsUsingAlternativeComponents { get; set; }
        public string ProjectCategoryDesignation { get; set; }
        public DateTime? ProjectConditionFormSignDate { get; set; }
        public int? ProjectLifeTime { get; set; }
        public DateTime? StartOfProjektDate { get; set; }
        public DateTime? StartOfUseDate { get; set; }
        public DateTime? TenderExpirationDate { get; set; }
        public string TenderNotice { get; set; }
        public decimal? ProjectSumBeforeTest { get; set; }
        public bool? IsAbsorbingFreightForwardingCosts { get; set; }
        public bool? IsAbsorbingTravelingCosts { get; set; }
        public bool? IsGeneratedFromLocalUser { get; set; }
        public DateTime? CreatedAt { get; set; }
        public Guid? CreatedById { get; set; }
        public int? ProjectLevel { get; set; }
        public decimal? CalculationRateUsed { get; set; }
        public int? PriceCalculationType { get; set; }
    }
}
