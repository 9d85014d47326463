/*
 * Defines the data contract for a company record: identity, postal and post-office-box addresses,
 * contact data, trade terms, classification codes and user-defined text fields. It also carries
 * navigation references to users, persons, elements, proposals and other companies. Most text
 * fields come paired with a counterpart that has the U suffix. Most coded values are nullable
 * ints, so a missing value is null rather than a default. Companies form a tree through Parent,
 * ParentCompanyID and Children.
 */
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{

    public interface ICompanyItem
    {
        /// <summary>
        /// Creator and Modifier are declared directly here as ILBUser references, because
        /// ICompanyItem does not derive from ICreatorModifier as most entity interfaces in this
        /// namespace do.
        /// </summary>
        ILBUser Creator { get; set; }

        ILBUser Modifier { get; set; }

        int? BusinessField { get; set; }

        /// <summary>
        /// Children holds the child companies as ICompanyItem objects, so the hierarchy can be
        /// walked downward. As an IList reference it may be null until something assigns it.
        /// </summary>
        IList<ICompanyItem> Children { get; set; }

        string CompanyID { get; set; }

        string CompanyTitle { get; set; }

        string CompanyTitleU { get; set; }

        int? CompanyType { get; set; }

        int? Country { get; set; }

        int? CustomerPriceGroup { get; set; }

        IList<IElement> Elements { get; set; }

        string Email { get; set; }

        string ExternalID { get; set; }

        string Fax { get; set; }

        /// <summary>
        /// FullStreet has only a getter, so it cannot be assigned through this interface; its value
        /// comes from the implementation.
        /// </summary>
        string FullStreet { get; }

        string GroupCharacteristics { get; set; }

        /// <summary>
        /// HasPersons is a plain bool kept beside the Persons list. They are separate members, so
        /// reading one says nothing certain about whether the other was filled.
        /// </summary>
        bool HasPersons { get; set; }

        int? IncoCountry { get; set; }

        int? IncoLocation { get; set; }

        int? IncoTerms { get; set; }

        int? IncoToLocation { get; set; }

        int? InstallationCountry { get; set; }

        /// <summary>
        /// InternalCompanyID is the company's only non-nullable Guid. ParentCompanyID,
        /// RepresentativeCompanyID and IPersonItem.InternalCompanyID are nullable Guids of the same
        /// type.
        /// </summary>
        System.Guid InternalCompanyID { get; set; }

        bool IsInterestedParty { get; set; }

        bool IsPassive { get; set; }

        string Language { get; set; }

        string MatchCode { get; set; }

        string Name1 { get; set; }

        string Name1U { get; set; }

        string Name2 { get; set; }

        string Name2U { get; set; }

        string Name3 { get; set; }

        string Name3U { get; set; }

        string Note { get; set; }

        /// <summary>
        /// Parent and ParentCompanyID are both settable independently, and nothing in the contract
        /// keeps the object link and the key consistent. Code that re-parents a company has to
        /// update Parent, ParentCompanyID and the old and new Children lists.
        /// </summary>
        ICompanyItem Parent { get; set; }

        System.Guid? ParentCompanyID { get; set; }

        IList<IPersonItem> Persons { get; set; }

        string PostOfficeBox { get; set; }

        int? PostOfficeBoxDescription { get; set; }

        string PostOfficeBoxTown { get; set; }

        string PostOfficeBoxTownU { get; set; }

        System.Guid? ProfileID { get; set; }

        /// <summary>
        /// Four numbered proposal lists plus ProposalsToRepresentativeCompany are separate
        /// properties, each holding its own IProposal items.
        /// </summary>
        IList<IProposal> ProposalsToCompany1 { get; set; }

        IList<IProposal> ProposalsToCompany2 { get; set; }

        IList<IProposal> ProposalsToCompany3 { get; set; }

        IList<IProposal> ProposalsToCompany4 { get; set; }

        IList<IProposal> ProposalsToRepresentativeCompany { get; set; }

        int? Region { get; set; }

        /// <summary>
        /// RepresentativeCompany and RepresentativePerson each come as an object reference plus a
        /// nullable Guid key, and the two can be set separately.
        /// </summary>
        ICompanyItem RepresentativeCompany { get; set; }

        System.Guid? RepresentativeCompanyID { get; set; }

        IPersonItem RepresentativePerson { get; set; }

        System.Guid? RepresentativePersonID { get; set; }

        int? SalesRegion { get; set; }

        int? ShowIncoTerms { get; set; }

        string State { get; set; }

        string Street1 { get; set; }

        string Street1U { get; set; }

        string Street2 { get; set; }

        string Street2U { get; set; }

        string StreetNumber { get; set; }

        string TargetCurrency { get; set; }

        string Telephone1 { get; set; }

        string Telephone2 { get; set; }

        int? TermOfDelivery { get; set; }

        int? TermOfPayment { get; set; }

        string Town { get; set; }

        string TownU { get; set; }

        int? TypeOfShipment { get; set; }

        /// <summary>
        /// UserField1 to UserField10 each have a U counterpart. Members are declared in
        /// alphabetical order, so UserField10 sits between UserField1 and UserField1U.
        /// </summary>
        string UserField1 { get; set; }

        string UserField10 { get; set; }

        string UserField10U { get; set; }

        string UserField1U { get; set; }

        string UserField2 { get; set; }

        string UserField2U { get; set; }

        string UserField3 { get; set; }

        string UserField3U { get; set; }

        string UserField4 { get; set; }

        string UserField4U { get; set; }

        string UserField5 { get; set; }

        string UserField5U { get; set; }

        string UserField6 { get; set; }

        string UserField6U { get; set; }

        string UserField7 { get; set; }

        string UserField7U { get; set; }

        string UserField8 { get; set; }

        string UserField8U { get; set; }

        string UserField9 { get; set; }

        string UserField9U { get; set; }

        string VATIdentificationNumber { get; set; }

        string WebSite { get; set; }

        string ZipCode { get; set; }

        string ZipCodeForPostOfficeBox { get; set; }
    }
}
