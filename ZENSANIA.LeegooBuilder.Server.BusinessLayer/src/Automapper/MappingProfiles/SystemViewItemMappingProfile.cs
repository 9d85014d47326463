/*
 * Registers two-way AutoMapper mappings between the IViewColumnDefinition interface and the
 * SystemViewItem entity, pairing members whose names differ, such as Id with SystemViewItemID and
 * Rule with PricingRequirement. Members not listed are matched by AutoMapper's name convention.
 */
using AutoMapper;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.MappingProfiles;
public class SystemViewItemMappingProfile : Profile
{
    /// <summary>
    /// Uses the runtime type name, so a subclass reports its own name.
    /// </summary>
    public override string ProfileName => GetType().Name;

    public SystemViewItemMappingProfile()
    {
        // FieldCategory is cast to a nullable int so the entity receives its numeric value.
        CreateMap<IViewColumnDefinition, SystemViewItem>()
            .ForMember(dest => dest.DataType, opt => opt.MapFrom(z => z.FieldDataType))
            .ForMember(dest => dest.SystemViewItemID, opt => opt.MapFrom(z => z.Id))
            .ForMember(dest => dest.Tooltip, opt => opt.MapFrom(z => z.ToolTip))
            .ForMember(dest => dest.Fixed, opt => opt.MapFrom(z => z.Fixed))
            .ForMember(dest => dest.PricingRequirement, opt => opt.MapFrom(z => z.Rule))
            .ForMember(dest => dest.SysCodeDataGroup, opt => opt.MapFrom(z => z.DataGrp))

            .ForMember(dest => dest.FieldCategory, opt => opt.MapFrom(z => (int?)z.FieldCategory))
            ;
        
        // Mirrors the renames above, so a rename changed in one map needs the same change here to
        // keep round trips consistent.
        CreateMap<SystemViewItem, IViewColumnDefinition>()
            .ForMember(dest => dest.FieldDataType, opt => opt.MapFrom(z => z.DataType))
            .ForMember(dest => dest.Id, opt => opt.MapFrom(z => z.SystemViewItemID))
            .ForMember(dest => dest.ToolTip, opt => opt.MapFrom(z => z.Tooltip))
            .ForMember(dest => dest.Fixed, opt => opt.MapFrom(z => z.Fixed))
            .ForMember(dest => dest.Rule, opt => opt.MapFrom(z => z.PricingRequirement))
            .ForMember(dest => dest.DataGrp, opt => opt.MapFrom(z => z.SysCodeDataGroup))
            .ForMember(dest => (int?)dest.FieldCategory, opt =>
            {
                // Copies the entity's FieldCategory back into the interface member.
                opt.MapFrom(z => z.FieldCategory);
            });


    }

}
