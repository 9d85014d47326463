/*
 * Registers AutoMapper maps between custom-localisation data and localisation entities.
 * CustomLocalisationInfo maps into both the standard and the custom entry types through the same
 * key, header and term fields. The DataTransfer header and entry types map in both directions to
 * their custom counterparts by renaming the ID columns.
 */
using AutoMapper;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomLocalisation;
using SYS_CUSTOMLOCALISATION = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMLOCALISATION;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.MappingProfiles
{
	public sealed class CustomLocalisationProfile : Profile
	{
		/// <summary>
		/// The profile name is the runtime class name, so it is CustomLocalisationProfile.
		/// </summary>
		public override string ProfileName => this.GetType().Name;

        public CustomLocalisationProfile()
		{
            // PrimaryKey becomes the row ID, and HeaderId becomes the foreign key to the header
            // (KP) row.
            CreateMap<CustomLocalisationInfo, SYS_LOCALISATION>()
                .ForMember(x => x.SYS_LOCALISATION_ID, y => y.MapFrom(z => z.PrimaryKey))
                .ForMember(x => x.SYS_LOCALISATIONKP_ID, y => y.MapFrom(z => z.HeaderId))
                .ForMember(x => x.TERM, y => y.MapFrom(z => z.Term));

            // This map takes the same three source fields as the one above, but writes them to the
            // custom table's columns.
            CreateMap<CustomLocalisationInfo, SYS_CUSTOMLOCALISATION>()
                .ForMember(x => x.SYS_CUSTOMLOCALISATION_ID, y => y.MapFrom(z => z.PrimaryKey))
                .ForMember(x => x.SYS_CUSTOMLOCALISATIONKP_ID, y => y.MapFrom(z => z.HeaderId))
                .ForMember(x => x.TERM, y => y.MapFrom(z => z.Term));


            // ReverseMap adds the opposite map, and the renamed header ID flows back as well.
            CreateMap<ZENSANIA.DataTransfer.DTO.LB.SYS_LOCALISATIONKP, SYS_CUSTOMLOCALISATIONKP>()
                .ForMember(x => x.SYS_CUSTOMLOCALISATIONKP_ID, y => y.MapFrom(z => z.SYS_LOCALISATIONKP_ID))
                .ReverseMap();
            // Both the entry ID and its header ID are renamed here, and the remaining members are
            // matched by name.
            CreateMap<ZENSANIA.DataTransfer.DTO.LB.SYS_LOCALISATION, SYS_CUSTOMLOCALISATION>()
                .ForMember(x => x.SYS_CUSTOMLOCALISATION_ID, y => y.MapFrom(z => z.SYS_LOCALISATION_ID))
                .ForMember(x => x.SYS_CUSTOMLOCALISATIONKP_ID, y => y.MapFrom(z => z.SYS_LOCALISATIONKP_ID))
                .ReverseMap();
        }
	}
}
