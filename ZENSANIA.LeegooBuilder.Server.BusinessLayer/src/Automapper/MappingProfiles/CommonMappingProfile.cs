/*
 * An AutoMapper profile whose name is its runtime type name and that defines no maps.
 */
using AutoMapper;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.MappingProfiles
{
	public class CommonMappingProfile : Profile
	{
		public override string ProfileName => GetType().Name;

		public CommonMappingProfile()
		{
		}
	}
}
