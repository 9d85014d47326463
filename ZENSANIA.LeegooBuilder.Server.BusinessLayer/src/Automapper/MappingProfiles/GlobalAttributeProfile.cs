/*
 * Maps GlobalAttribute between the data-access type and the DTO in both directions.
 * MemberList.None turns off AutoMapper's check for unmapped members.
 */
using AutoMapper;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.MappingProfiles;

public class GlobalAttributeProfile : Profile
{
    public override string ProfileName => GetType().Name;

    public GlobalAttributeProfile()
    {
        CreateMap<DataAccess.Core.Attributes.GlobalAttribute, Common.DataTransferObjects.Entity.GlobalAttribute>(MemberList.None);
        CreateMap<Common.DataTransferObjects.Entity.GlobalAttribute, DataAccess.Core.Attributes.GlobalAttribute>(MemberList.None);
    }
}
