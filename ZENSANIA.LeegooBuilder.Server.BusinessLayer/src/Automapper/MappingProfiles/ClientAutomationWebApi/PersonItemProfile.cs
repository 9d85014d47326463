/*
 * Maps PersonItem to PersonItemWebDto and back, pairing same-named members by convention.
 */
using AutoMapper;

using ZENSANIA.LeegooBuilder.Common.ClientAutomationWebApi.Contracts.Models;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.MappingProfiles.ClientAutomationWebApi
{
	public sealed class PersonItemProfile : Profile
	{
		/// <summary>
		/// Uses the class name without namespace as the profile name.
		/// </summary>
		public override string ProfileName
		{
			get
			{
				return this.GetType().Name;
			}
		}

		public PersonItemProfile()
		{
			// Neither direction calls IgnoreAllUnmapped, so no member is excluded.
			this.CreateMap<PersonItem, PersonItemWebDto>()
				.ReverseMap();
		}
	}
}
