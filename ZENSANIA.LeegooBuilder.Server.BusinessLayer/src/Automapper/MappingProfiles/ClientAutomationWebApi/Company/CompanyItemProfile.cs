/*
 * Maps CompanyItem to CompanyItemWebDto and back, pairing same-named members by convention.
 */
using AutoMapper;

using ZENSANIA.LeegooBuilder.Common.ClientAutomationWebApi.Contracts.Models;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.MappingProfiles.ClientAutomationWebApi.Company
{
	public sealed class CompanyItemProfile : Profile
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

		public CompanyItemProfile()
		{
			// Neither direction calls IgnoreAllUnmapped, unlike the custom-definition profiles.
			this.CreateMap<CompanyItem, CompanyItemWebDto>()
				.ReverseMap();


		}



	}
}
