/*
 * Configures AutoMapper conversions both ways between the LBUser entity and the data-access LBUser
 * type, aliased LBUserDal. The forward map fills Creator and Modifier from the ID members and
 * Person from PersonItem. The backward map copies the IDs and Person back but leaves the Creator
 * and Modifier objects unset. Projects is ignored in both directions.
 */
using AutoMapper;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using LBUserDal = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.MappingProfiles
{
    public class UserMappingProfile : Profile
    {
        public override string ProfileName => GetType().Name;

        public UserMappingProfile()
        {
            CreateMap<LBUser, LBUserDal>()
                .ForMember(dest => dest.Creator, opt => opt.MapFrom(src => src.CreatorID))
                .ForMember(dest => dest.Modifier, opt => opt.MapFrom(src => src.ModifierID))
                .ForMember(dest => dest.Person, opt => opt.MapFrom(src => src.PersonItem))
                .ForMember(dest => dest.Projects, opt => opt.Ignore());

            CreateMap<LBUserDal, LBUser>()
                .ForMember(dest => dest.CreatorID, opt => opt.MapFrom(src => src.CreatorID))
                .ForMember(dest => dest.Creator, opt => opt.Ignore())
                .ForMember(dest => dest.ModifierID, opt => opt.MapFrom(src => src.ModifierID))
                .ForMember(dest => dest.Modifier, opt => opt.Ignore())
                .ForMember(dest => dest.Projects, opt => opt.Ignore())
                .ForMember(dest => dest.PersonItem, opt => opt.MapFrom(src => src.Person));
        }
    }
}
