/*
 * Defines two-way AutoMapper maps between the shared DTO PersonItem and CompanyItem and the
 * data-access classes of the same names. Toward the data layer, Creator and Modifier are filled
 * from the DTO's CreatorID and ModifierID. Coming back, those values return into the ID members,
 * and the DTO's own Creator and Modifier are left unmapped.
 */
using AutoMapper;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;


namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.MappingProfiles
{
	/// <summary>
	/// Mappings for companies and persons
	/// </summary>
	public class CompaniesAndPersons : Profile
	{
		/// <summary>
		/// Uses the runtime type name, so a subclass reports its own name rather than this class's.
		/// </summary>
		public override string ProfileName
		{
			get { return GetType().Name; }
		}

		public CompaniesAndPersons()
		{
			CreateMap<PersonItem, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem>()
				.ForMember(dest => dest.Creator, opt => { opt.MapFrom(z => z.CreatorID); })
				.ForMember(dest => dest.Modifier, opt => { opt.MapFrom(z => z.ModifierID); });

			CreateMap<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem, PersonItem>()
				.ForMember(dest => dest.CreatorID, opt => { opt.MapFrom(z => z.Creator); })
				.ForMember(dest => dest.Creator, opt => opt.Ignore())
				.ForMember(dest => dest.ModifierID, opt => { opt.MapFrom(z => z.Modifier); })
				.ForMember(dest => dest.Modifier, opt => opt.Ignore());

			// Ignoring the project and proposal members keeps this map from setting them from the
			// DTO. It also keeps AutoMapper configuration validation from flagging them as
			// unmapped.
			CreateMap<CompanyItem, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.CompanyItem>()
				.ForMember(x => x.Projects1, opt => opt.Ignore())
				.ForMember(x => x.Projects2, opt => opt.Ignore())
				.ForMember(x => x.ProposalsToCompany1, opt => opt.Ignore())
				.ForMember(x => x.ProposalsToCompany2, opt => opt.Ignore())
				.ForMember(x => x.ProposalsToCompany3, opt => opt.Ignore())
				.ForMember(x => x.ProposalsToCompany4, opt => opt.Ignore())
				.ForMember(x => x.ProposalsToRepresentativeCompany, opt => opt.Ignore())
				.ForMember(x => x.Creator, opt => { opt.MapFrom(z => z.CreatorID); })
				.ForMember(x => x.Modifier, opt => { opt.MapFrom(z => z.ModifierID); })
				;

			// Same ID handling as the reverse person map above.
			CreateMap<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.CompanyItem, CompanyItem>()
				.ForMember(dest => dest.CreatorID, opt => { opt.MapFrom(z => z.Creator); })
				.ForMember(dest => dest.Creator, opt => opt.Ignore())
				.ForMember(dest => dest.ModifierID, opt => { opt.MapFrom(z => z.Modifier); })
				.ForMember(dest => dest.Modifier, opt => opt.Ignore());
		}
	}
}
