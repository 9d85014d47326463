/*
 * Registers an AutoMapper profile that has no maps; only its name is set.
 */
using AutoMapper;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.MappingProfiles;

public sealed class ImportExportProfile : Profile
{
    public override string ProfileName => GetType().Name;

    public ImportExportProfile()
    {

    }
}
