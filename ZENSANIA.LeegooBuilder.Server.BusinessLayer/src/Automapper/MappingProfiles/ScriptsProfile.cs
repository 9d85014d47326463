/*
 * Defines AutoMapper mappings between the custom-script DTO and two script entities: a header
 * record (SYS_SCRIPTSKP) and its version records (SYS_SCRIPTSVERSIONS). Reading flattens one
 * version and its navigated header into a single CustomScriptDto. Writing goes the other way
 * through two separate maps, one filling the version entity and one filling the header, so a
 * caller needs both to persist every DTO field. Two further type pairs map both ways by name, and
 * an edited-script type maps onto a version only. The constructor builds all of this configuration
 * and the profile keeps no other state.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.MappingProfiles
{
    using AutoMapper;

    using ZENSANIA.DataTransfer.DTO.Scripts;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

    /// <summary>
    /// Zuordnung zwischen DTO und EntityObject für Custom-Scripts.
    /// </summary>
    public sealed class ScriptsProfile : Profile
    {
        /// <summary>
        /// Gets the name of the profile.
        /// </summary>
        /// <returns> Der Name des Profiles. </returns>
        public override string ProfileName
        {
            // Because the class is sealed, this always yields "ScriptsProfile".
            get { return this.GetType().Name; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptsProfile" /> class.
        /// </summary>
        public ScriptsProfile()
        {
            // Flattens a version into the DTO. Eight members, from Description through Category,
            // are read through the SYS_SCRIPTSKP navigation, so they carry header values only when
            // that navigation is loaded. CreatorName and ModifierName come from the entity's
            // username properties, not from the REC_USER and CHG_USER ids. The four ignored
            // members have no entity counterpart, and without Ignore AutoMapper's configuration
            // validation reports them as unmapped.
            CreateMap<SYS_SCRIPTSVERSIONS, CustomScriptDto>()
                .ForMember(x => x.ScriptsKpId, y => y.MapFrom(z => z.SYS_SCRIPTSKP_ID))
                .ForMember(x => x.Description, y => y.MapFrom(z => z.SYS_SCRIPTSKP.DESCRIPTION))
                .ForMember(x => x.Type, y => y.MapFrom(z => z.SYS_SCRIPTSKP.TYPE))
                .ForMember(x => x.Name, y => y.MapFrom(z => z.SYS_SCRIPTSKP.NAME))
                .ForMember(x => x.Locked, y => y.MapFrom(z => z.SYS_SCRIPTSKP.LOCKED))
                .ForMember(x => x.ExportStatus, y => y.MapFrom(z => z.SYS_SCRIPTSKP.EXPORTSTATUS))
                .ForMember(x => x.IdRef, y => y.MapFrom(z => z.SYS_SCRIPTSKP.SYS_SCRIPTS_IDREF))
                .ForMember(x => x.Category, y => y.MapFrom(z => z.SYS_SCRIPTSKP.CATEGORY))
                .ForMember(x => x.ScriptVersionId, y => y.MapFrom(z => z.SYS_SCRIPTSVERSIONS_ID))
                .ForMember(x => x.Version, y => y.MapFrom(z => z.VERSION))
                .ForMember(x => x.SourceCode, y => y.MapFrom(z => z.SCRIPT))
                .ForMember(x => x.Status, y => y.MapFrom(z => z.STATUS))
                .ForMember(x => x.ExportSpId, y => y.MapFrom(z => z.EXPORTESPID))
                .ForMember(x => x.ReleaseComment, y => y.MapFrom(z => z.RELEASECOMMENT))
                .ForMember(x => x.EnvironmentSettings, y => y.MapFrom(z => z.ENVIRONMENT))
                .ForMember(x => x.CreationDate, y => y.MapFrom(z => z.REC_DATE))
                .ForMember(x => x.CreatorId, y => y.MapFrom(z => z.REC_USER))
                .ForMember(x => x.ModificationDate, y => y.MapFrom(z => z.CHG_DATE))
                .ForMember(x => x.ModifierId, y => y.MapFrom(z => z.CHG_USER))
                .ForMember(x => x.CreatorName, y => y.MapFrom(z => z.CreatorUsername))
                .ForMember(x => x.ModifierName, y => y.MapFrom(z => z.ModifierUsername))
                .ForMember(x => x.RunningInDebugMode, y => y.Ignore()) // dto attribute, no entity
                .ForMember(x => x.ScopeName, y => y.Ignore()) // dto attribute, no entity
                .ForMember(x => x.AssemblyLocation, y => y.Ignore()) // dto attribute, no entity
                .ForMember(x => x.IsInTestModeByCurrentUser, y => y.Ignore()); // wird in Ergebnisliste des Managers/Helpers übertragen
            // Writes only version columns. Header fields such as Name, Type or Locked are not set
            // here and need the following map onto SYS_SCRIPTSKP. Any member not listed falls back
            // to AutoMapper's name matching.
            CreateMap<CustomScriptDto, SYS_SCRIPTSVERSIONS>()
                .ForMember(x => x.SYS_SCRIPTSKP_ID, y => y.MapFrom(z => z.ScriptsKpId)) // else AutoMapper doesn't map it and throws an error on AddSilentAsync (because attribute can't be null)
                .ForMember(x => x.SYS_SCRIPTSVERSIONS_ID, y => y.MapFrom(z => z.ScriptVersionId))
                .ForMember(x => x.SYS_SCRIPTSVERSIONS_ID, y => y.MapFrom(z => z.ScriptVersionId))
                .ForMember(x => x.VERSION, y => y.MapFrom(z => z.Version))
                .ForMember(x => x.SCRIPT, y => y.MapFrom(z => z.SourceCode))
                .ForMember(x => x.STATUS, y => y.MapFrom(z => z.Status))
                .ForMember(x => x.EXPORTESPID, y => y.MapFrom(z => z.ExportSpId))
                .ForMember(x => x.RELEASECOMMENT, y => y.MapFrom(z => z.ReleaseComment))
                .ForMember(x => x.ENVIRONMENT, y => y.MapFrom(z => z.EnvironmentSettings))
                .ForMember(x => x.REC_DATE, y => y.MapFrom(z => z.CreationDate))
                .ForMember(x => x.REC_USER, y => y.MapFrom(z => z.CreatorId))
                .ForMember(x => x.CHG_DATE, y => y.MapFrom(z => z.ModificationDate))
                .ForMember(x => x.CHG_USER, y => y.MapFrom(z => z.ModifierId));

            // Splits the header part out of the DTO. LFDNR and the SYS_SCRIPTSVERSIONS collection
            // are ignored, so mapping into an existing header leaves both as they are, and a new
            // header gets their defaults. Audit fields are copied from the DTO here as well, which
            // means header and version receive the same dates and user ids.
            CreateMap<CustomScriptDto, SYS_SCRIPTSKP>()
                .ForMember(x => x.SYS_SCRIPTSKP_ID, y => y.MapFrom(z => z.ScriptsKpId))
                .ForMember(x => x.NAME, y => y.MapFrom(z => z.Name))
                .ForMember(x => x.DESCRIPTION, y => y.MapFrom(z => z.Description))
                .ForMember(x => x.EXPORTSTATUS, y => y.MapFrom(z => z.ExportStatus))
                .ForMember(x => x.CHG_DATE, y => y.MapFrom(z => z.ModificationDate))
                .ForMember(x => x.CHG_USER, y => y.MapFrom(z => z.ModifierId))
                .ForMember(x => x.REC_DATE, y => y.MapFrom(z => z.CreationDate))
                .ForMember(x => x.REC_USER, y => y.MapFrom(z => z.CreatorId))
                .ForMember(x => x.LOCKED, y => y.MapFrom(z => z.Locked))
                .ForMember(x => x.TYPE, y => y.MapFrom(z => z.Type))
                .ForMember(x => x.SYS_SCRIPTS_IDREF, y => y.MapFrom(z => z.IdRef))
                .ForMember(x => x.CATEGORY, y => y.MapFrom(z => z.Category))
                .ForMember(x => x.LFDNR, y => y.Ignore())
                .ForMember(x => x.SYS_SCRIPTSVERSIONS, y => y.Ignore());

            // No member is configured, so ReverseMap relies only on AutoMapper's name matching in
            // both directions.
            CreateMap<LeegooScriptDefinition, SYS_SCRIPTSKP>().ReverseMap();

            // As above, both directions depend on matching property names between the version type
            // and the entity.
            CreateMap<LeegooScriptVersions, SYS_SCRIPTSVERSIONS>().ReverseMap();

            // One-way only. The edited script's ID becomes the version's header key, and its
            // change comment becomes the release comment. Any other destination member is filled
            // only when a source member with the same name exists.
            CreateMap<EditedScriptInfo, SYS_SCRIPTSVERSIONS>()
            .ForMember(x => x.SYS_SCRIPTSKP_ID, y => y.MapFrom(z => z.LeegooScriptID))
            .ForMember(x => x.RELEASECOMMENT, y => y.MapFrom(z => z.ChangeComment))
            .ForMember(x => x.VERSION, y => y.MapFrom(z => z.Version))
            .ForMember(x => x.SCRIPT, y => y.MapFrom(z => z.ScriptCode));
        }
    }

    // Siehe https://github.com/AutoMapper/AutoMapper/wiki/For-Members
}
