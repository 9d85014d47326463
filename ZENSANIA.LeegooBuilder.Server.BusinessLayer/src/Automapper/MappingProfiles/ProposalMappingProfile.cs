/*
 * Sets up AutoMapper conversions between the common Proposal entity and the data access Proposal
 * in both directions, plus a one-way map from Proposal to ProposalComponentInfo. As with projects,
 * creator and modifier identifiers move between the ID members and the Creator and Modifier
 * members. Configuration is excluded from every map here, so it has to be filled some other way
 * after mapping.
 */
using AutoMapper;
using ZENSANIA.DataTransfer.DTO.DynamicCollection;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.MappingProfiles
{
    public class ProposalMappingProfile : Profile
    {
        public override string ProfileName
        {
            get { return this.GetType().Name; }
        }

        public ProposalMappingProfile()
        {
            CreateMap<Proposal, DataAccess.Core.Proposals.Proposal>()
                .ForMember(dest => dest.Creator, opt => opt.MapFrom(z => z.CreatorID))
                .ForMember(dest => dest.Modifier, opt => opt.MapFrom(z => z.ModifierID))
                .ForMember(dest => dest.Configuration, opt => opt.Ignore())
                .ForMember(dest => dest.CustomDefinitionsPropertyNameAndValueDictionary, opt => opt.Ignore());

            // The ID members take the data access Creator and Modifier, and the entity's own
            // Creator and Modifier are ignored so they aren't filled by name matching.
            CreateMap<DataAccess.Core.Proposals.Proposal, Proposal>()
                .ForMember(dest => dest.CreatorID, opt => opt.MapFrom(z => z.Creator))
                .ForMember(dest => dest.Creator, opt => opt.Ignore())
                .ForMember(dest => dest.ModifierID, opt => opt.MapFrom(z => z.Modifier))
                .ForMember(dest => dest.Modifier, opt => opt.Ignore())
                .ForMember(dest => dest.Configuration, opt => opt.Ignore());

            // Members with matching names are copied by convention, and Configuration is left
            // unset.
            CreateMap<Proposal, ProposalComponentInfo>()
                .ForMember(dest => dest.Configuration, opt => opt.Ignore());
        }
    }
}
