/*
 * Registers an AutoMapper map from the SYS_TRACELOG entity to TracelogDto, pairing each upper-case
 * column with its DTO member (ID to PrimaryKey, REC/CHG fields to creation and modification data),
 * plus a reverse map for the opposite direction.
 */
using AutoMapper;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.MappingProfiles
{
    public sealed class TracelogProfile : Profile
    {
        /// <summary>
        /// Returns the runtime class name, so the profile is identified as "TracelogProfile".
        /// </summary>
        public override string ProfileName => GetType().Name;

        public TracelogProfile()
        {
            CreateMap<SYS_TRACELOG, TracelogDto>()
                .ForMember(x => x.Host, y => y.MapFrom(z => z.HOST))
                .ForMember(x => x.Origin, y => y.MapFrom(z => z.ORIGIN))
                .ForMember(x => x.Message, y => y.MapFrom(z => z.MESSAGE))
                .ForMember(x => x.Reference, y => y.MapFrom(z => z.REFERENCE))
                .ForMember(x => x.PrimaryKey, y => y.MapFrom(z => z.SYS_TRACELOG_ID))
                .ForMember(x => x.Severity, y => y.MapFrom(z => z.SEVERITY))
                .ForMember(x => x.CreationDate, y => y.MapFrom(z => z.REC_DATE))
                .ForMember(x => x.ModificationDate, y => y.MapFrom(z => z.CHG_DATE))
                .ForMember(x => x.CreatorId, y => y.MapFrom(z => z.REC_USER))
                .ForMember(x => x.ModifierId, y => y.MapFrom(z => z.CHG_USER))
                .ReverseMap();
        }
    }
}
