/*
 * Sets up AutoMapper conversions in both directions between the common Project entity and the data
 * access Project. The creator and modifier identifiers on the entity side are carried into the
 * Creator and Modifier members on the data access side, and back again. The custom definitions
 * dictionary is left unset when mapping toward data access.
 */
using AutoMapper;
using ZENSANIA.DataTransfer.DTO.DynamicCollection;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.MappingProfiles
{
    public class ProjectMappingProfile : Profile
    {
        public override string ProfileName
        {
            get { return this.GetType().Name; }
        }

        public ProjectMappingProfile()
        {
            CreateMap<Project, DataAccess.Core.Projects.Project>()
                .ForMember(dest => dest.Creator, opt => opt.MapFrom(z => z.CreatorID))
                .ForMember(dest => dest.Modifier, opt => opt.MapFrom(z => z.ModifierID))
                .ForMember(dest => dest.CustomDefinitionsPropertyNameAndValueDictionary, opt => opt.Ignore());

            // Ignoring the entity's Creator and Modifier stops AutoMapper from filling them by
            // name from the same-named data access members; those values go into CreatorID and
            // ModifierID instead.
            CreateMap<DataAccess.Core.Projects.Project, Project>()
                .ForMember(dest => dest.CreatorID, opt => opt.MapFrom(z => z.Creator))
                .ForMember(dest => dest.Creator, opt => opt.Ignore())
                .ForMember(dest => dest.ModifierID, opt => opt.MapFrom(z => z.Modifier))
                .ForMember(dest => dest.Modifier, opt => opt.Ignore());
        }
    }
}
