using System;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using Dto = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using Enums = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
	/// <summary>
	/// The record seen through the shared proposal contract: members of another name or type read and write the mapped columns,
	/// the int flag columns read as bool (1 is true) and the int code columns as their enums; null stays null both ways.
	/// </summary>
	public partial class Proposal : IProposal
	{
		Guid? ICreatorModifier.CreatorID { get => Creator; set => Creator = value; }

		Guid? ICreatorModifier.ModifierID { get => Modifier; set => Modifier = value; }

		/// <summary>
		/// The record keeps only the user ids (Creator, Modifier); these hold the user objects a caller sets.
		/// </summary>
		ILBUser IProposal.Creator { get; set; }

		ILBUser IProposal.Modifier { get; set; }

		string IProposal.CustomDefinitionIdPropertyName => nameof(ProposalCustomDefinitionValueItem.ProposalCustomDefinitionID);

		/// <summary>
		/// The value wrapper needs a transfer-object owner, so the record has none; its values are in CustomDefinitionsPropertyNameAndValueDictionary.
		/// </summary>
		ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses.CustomValue<Dto.Proposal> IProposal.CustomValue => null;

		bool IProposal.IsFavorite { get; set; }

		string IProposal.Lfdnr { get => LFDNR; set => LFDNR = value; }

		Enums.StatusFixed? IProposal.StatusFixed { get => (Enums.StatusFixed?)StatusFixed; set => StatusFixed = (int?)value; }

		bool? IProposal.IsTechnicalReleased { get => FlagToBool(IsTechnicalReleased); set => IsTechnicalReleased = BoolToFlag(value); }

		Enums.ArchiveStatus? IProposal.ArchiveStatus { get => (Enums.ArchiveStatus?)ArchiveStatus; set => ArchiveStatus = (int?)value; }

		bool? IProposal.HasConcurrentEngineering { get => FlagToBool(HasConcurrentEngineering); set => HasConcurrentEngineering = BoolToFlag(value); }

		Enums.CopyProcessKind? IProposal.CopyProcessKind { get => (Enums.CopyProcessKind?)CopyProcessKind; set => CopyProcessKind = (int?)value; }

		bool? IProposal.HasPricingRequirementInheritance { get => FlagToBool(HasPricingRequirementInheritance); set => HasPricingRequirementInheritance = BoolToFlag(value); }

		bool? IProposal.ShowIncoTerms { get => FlagToBool(ShowIncoTerms); set => ShowIncoTerms = BoolToFlag(value); }

		/// <summary>
		/// Compressed holds the compression type (1 = lz4hc, the only one): any type counts as compressed.
		/// </summary>
		bool? IProposal.Compressed { get => Compressed.HasValue ? Compressed != 0 : null; set => Compressed = BoolToFlag(value); }

		Enums.ProposalSwitch IProposal.Switches { get => (Enums.ProposalSwitch)SwitchesInt; set => SwitchesInt = (int)value; }

		ILBUser IProposal.Owner1 { get => Owner1; set => Owner1 = value as Core.System.LBUser; }

		ILBUser IProposal.Owner2 { get => Owner2; set => Owner2 = value as Core.System.LBUser; }

		ILBUser IProposal.Owner3 { get => Owner3; set => Owner3 = value as Core.System.LBUser; }

		IProject IProposal.Project { get => Project; set => Project = value as Projects.Project; }

		ICompanyItem IProposal.Company1 { get => Company1; set => Company1 = value as AddressData.CompanyItem; }

		ICompanyItem IProposal.Company2 { get => Company2; set => Company2 = value as AddressData.CompanyItem; }

		ICompanyItem IProposal.Company3 { get => Company3; set => Company3 = value as AddressData.CompanyItem; }

		ICompanyItem IProposal.Company4 { get => Company4; set => Company4 = value as AddressData.CompanyItem; }

		ICompanyItem IProposal.RepresentativeCompany { get => RepresentativeCompany; set => RepresentativeCompany = value as AddressData.CompanyItem; }

		IPersonItem IProposal.Person1 { get => Person1; set => Person1 = value as AddressData.PersonItem; }

		IPersonItem IProposal.PersonSignature1 { get => PersonSignature1; set => PersonSignature1 = value as AddressData.PersonItem; }

		IPersonItem IProposal.PersonSignature2 { get => PersonSignature2; set => PersonSignature2 = value as AddressData.PersonItem; }

		IPersonItem IProposal.Person2 { get => Person2; set => Person2 = value as AddressData.PersonItem; }

		IPersonItem IProposal.Person3 { get => Person3; set => Person3 = value as AddressData.PersonItem; }

		IPersonItem IProposal.Person4 { get => Person4; set => Person4 = value as AddressData.PersonItem; }

		IPersonItem IProposal.RepresentativePerson { get => RepresentativePerson; set => RepresentativePerson = value as AddressData.PersonItem; }

		IRegionProfile IProposal.Profile { get => Profile; set => Profile = value as Core.System.RegionProfile; }

		/// <summary>
		/// The record's custom values are in ProposalCustomDefinitionValues; these hold the transfer-object lists a caller sets.
		/// </summary>
		IList<Dto.ProposalCustomValues> IProposal.CustomDefinitions { get; set; }

		IList<IFavoriteProposal> IProposal.FavoriteProposal { get; set; }

		IList<Dto.ProposalText> IProposal.ProposalText { get; set; }

		Dto.ProposalData IProposal.LongTitle { get; set; }

		private static bool? FlagToBool(int? value) => value.HasValue ? value == 1 : null;

		private static int? BoolToFlag(bool? value) => value.HasValue ? (value.Value ? 1 : 0) : null;
	}
}
