/*
 * Maps a construction kit item onto a ProductInfo through AutoMapper. Identifiers are copied
 * straight across or renamed, and the description and product type are derived from the item's
 * Element.
 */
using AutoMapper;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using System.Linq;


namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.MappingProfiles
{
    /// <summary>
    /// Маппинг попозиций комплекта.
    /// </summary>
    public class ConstructionKitMappingProfile : Profile
    {
        /// <summary>
        /// Конструктор <see cref="ConstructionKitMappingProfile"/>
        /// </summary>
		public ConstructionKitMappingProfile()
        {
            // MemberList.None turns off the configuration check for unmapped members. ProductInfo
            // members not listed here are still filled by AutoMapper's same-name matching.
            CreateMap<ConstructionKitItem, ProductInfo>(MemberList.None)
                .ForMember(x => x.MasterStructureItemID, opt => opt.MapFrom(x => x.MasterStructureItemID))
                .ForMember(x => x.Description, opt => opt.MapFrom(x => x.Element.Dictionary.FirstOrDefault().OBJTEXT))
                .ForMember(x => x.InternalElementID, opt => opt.MapFrom(x => x.InternalElementID))
                .ForMember(x => x.ParentMasterStructureItemID, opt => opt.MapFrom(x => x.ParentItemID))
                .ForMember(x => x.ElementID, opt => opt.MapFrom(x => x.Element.ElementID))
                .ForMember(x => x.Parent, opt => opt.MapFrom(x => x.Parent))
                .ForMember(x => x.InfoDocumentID, opt => opt.MapFrom(x => x.InfoDocumentID))
                .ForMember(x => x.FavoriteSequentialNumber, opt => opt.MapFrom(x => x.ProductFavoriteIndex))
                .ForMember(x => x.ProductInfoType, opt => opt.MapFrom(x => x.Element.ConfiguratorVersionID == null ? ProductInfoType.Composition : ProductInfoType.Product));
        }
    }
}
