/*
 * Registers AutoMapper maps from each listed DTO type onto the same type, so the mapper can copy
 * one instance's members onto another instance. Members marked Ignore are not copied, so the
 * destination keeps its own Data and, where listed, its descriptions, entries or audit fields.
 */
using AutoMapper;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.MappingProfiles;

public sealed class EntityProfile : Profile
{
    /// <summary>
    /// The profile name is the runtime class name, so it follows the class if renamed.
    /// </summary>
    public override string ProfileName => GetType().Name;

    public EntityProfile()
    {
        CreateMap<ProposalDocument, ProposalDocument>()
            .ForMember(x => x.Data, y => y.Ignore());

        CreateMap<ProjectDocument, ProjectDocument>()
            .ForMember(x => x.Data, y => y.Ignore());

        CreateMap<SerialPrint, SerialPrint>()
            .ForMember(x => x.Data, y => y.Ignore());

        CreateMap<Template, Template>()
            .ForMember(x => x.Descriptions, y => y.Ignore())
            .ForMember(x => x.Data, y => y.Ignore());

        CreateMap<TemplateSet, TemplateSet>()
            .ForMember(x => x.Descriptions, y => y.Ignore())
            .ForMember(x => x.Entries, y => y.Ignore());

        // Both text maps also skip the create and modify dates and the creator and modifier IDs,
        // leaving those audit members on the destination unchanged.
        CreateMap<ElementText, ElementText>()
            .ForMember(x => x.Data, y => y.Ignore())
            .ForMember(x => x.CreateDate, y => y.Ignore())
            .ForMember(x => x.ModifyDate, y => y.Ignore())
            .ForMember(x => x.CreatorID, y => y.Ignore())
            .ForMember(x => x.ModifierID, y => y.Ignore());

        CreateMap<ComponentText, ComponentText>()
            .ForMember(x => x.Data, y => y.Ignore())
            .ForMember(x => x.CreateDate, y => y.Ignore())
            .ForMember(x => x.ModifyDate, y => y.Ignore())
            .ForMember(x => x.CreatorID, y => y.Ignore())
            .ForMember(x => x.ModifierID, y => y.Ignore());
    }
}
