/*
 * Adds the proposal fields of the create-proposal arguments to the partial class
 * CreateNewProposalArgs. ProjectInternalId is a view onto ProjectID: setting null stores
 * Guid.Empty, so a caller that sends no project ends up with an empty id rather than null. The
 * serialized fields carry explicit orders from 100 up in steps of 10, which leaves room to insert
 * a field between two others without renumbering the rest.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    /// <summary>
    /// The proposal data ProposalService.CreateNewProposalAsync copies onto the new proposal row.
    /// </summary>
    public partial class CreateNewProposalArgs
    {
        /// <summary>
        /// The project the proposal is made in: the ProjectID the client sends.
        /// </summary>
        public Guid? ProjectInternalId { get => ProjectID; set => ProjectID = value ?? Guid.Empty; }

        /// <summary>
        /// No member sets Name, so each property name is its wire name; renaming a property,
        /// spelling included, breaks peers that serialize the old name.
        /// </summary>
        [DataMember(Order = 100)]
        public string ProposalName { get; set; }

        [DataMember(Order = 110)]
        public string VariableCurrency { get; set; }

        /// <summary>
        /// Not nullable: an unset creation date serializes as DateTime.MinValue, unlike the
        /// nullable dates below.
        /// </summary>
        [DataMember(Order = 120)]
        public DateTime CreationDate { get; set; }

        [DataMember(Order = 130)]
        public DateTime? ProposalValidUntil { get; set; }

        [DataMember(Order = 140)]
        public string ProposalNumber { get; set; }

        /// <summary>
        /// Nullable, so a missing version is null rather than 0.
        /// </summary>
        [DataMember(Order = 150)]
        public int? ProposalVersion { get; set; }

        [DataMember(Order = 160)]
        public string TranslationCulture { get; set; }

        [DataMember(Order = 170)]
        public string NegotiationStatus { get; set; }

        [DataMember(Order = 180)]
        public int? TargetYear { get; set; }

        [DataMember(Order = 190)]
        public string ExternalProposalNumber { get; set; }

        /// <summary>
        /// Nullable booleans here keep "not given" (null) apart from an explicit false.
        /// </summary>
        [DataMember(Order = 200)]
        public bool? AllowProductGroupsToBeExtendend { get; set; }

        [DataMember(Order = 210)]
        public bool? AllowProductGroupsToBeRestricted { get; set; }

        [DataMember(Order = 220)]
        public string MasterProposalNumber { get; set; }

        [DataMember(Order = 230)]
        public string NameOfTender { get; set; }

        [DataMember(Order = 240)]
        public string PlaIdentificationNumber { get; set; }

        [DataMember(Order = 250)]
        public bool? IsUsingGlobalPLAAssortment { get; set; }

        [DataMember(Order = 260)]
        public bool? IsUsingGlobalComponentList { get; set; }

        [DataMember(Order = 270)]
        public bool? IsUsingAlternativeComponents { get; set; }

        [DataMember(Order = 280)]
        public string ProjectCategoryDesignation { get; set; }

        [DataMember(Order = 290)]
        public DateTime? ProjectConditionFormSignDate { get; set; }

        [DataMember(Order = 300)]
        public int? ProjectLifeTime { get; set; }

        [DataMember(Order = 310)]
        public DateTime? StartOfProjektDate { get; set; }

        [DataMember(Order = 320)]
        public DateTime? StartOfUseDate { get; set; }

        [DataMember(Order = 330)]
        public DateTime? TenderExpirationDate { get; set; }

        [DataMember(Order = 340)]
        public string TenderNotice { get; set; }

        /// <summary>
        /// Decimal keeps the sum exact in base ten, without the binary rounding a double would add.
        /// </summary>
        [DataMember(Order = 350)]
        public decimal? ProjectSumBeforeTest { get; set; }

        [DataMember(Order = 360)]
        public bool? IsAbsorbingFreightForwardingCosts { get; set; }

        [DataMember(Order = 370)]
        public bool? IsAbsorbingTravelingCosts { get; set; }

        [DataMember(Order = 380)]
        public bool? GeneratedFromLocalUser { get; set; }
    }
}
