/*
 * Builds two AutoMapper mappers once, when the class is first used. LbMapper loads every Profile
 * subclass found by reflection in this assembly. DynmaicMapper starts with no maps configured.
 */
using System;
using System.Linq;
using System.Reflection;
using AutoMapper;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper
{
	public static class Map
	{
		static Map()
		{
			LbMapper = new MapperConfiguration(delegate(IMapperConfigurationExpression cfg)
			{
				// Each matching type is created with its parameterless constructor, so any Profile
				// subclass here needs one.
				foreach (Profile item in from type in Assembly.GetExecutingAssembly().GetTypes()
					where typeof(Profile).IsAssignableFrom(type)
					select Activator.CreateInstance(type) as Profile)
				{
					cfg.AddProfile(item);
				}
			}).CreateMapper();
			DynmaicMapper = new MapperConfiguration(delegate
			{
			}).CreateMapper();
		}

		public static IMapper LbMapper { get; }

		public static IMapper DynmaicMapper { get; }
	}
}
