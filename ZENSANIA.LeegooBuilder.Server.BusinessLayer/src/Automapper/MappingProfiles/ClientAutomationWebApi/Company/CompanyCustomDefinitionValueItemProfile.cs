/*
 * Registers a two-way map between CompanyCustomDefinitionValueItem and its web DTO, with members
 * paired by AutoMapper's name matching.
 */
using AutoMapper;

using ZENSANIA.LeegooBuilder.Common.ClientAutomationWebApi.Contracts.Models;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.MappingProfiles.ClientAutomationWebApi.Company
{
	public sealed class CompanyCustomDefinitionValueItemProfile : Profile
	{
		/// <summary>
		/// Names the profile by its short class name.
		/// </summary>
		public override string ProfileName
		{
			get
			{
				return this.GetType().Name;
			}
		}

		public CompanyCustomDefinitionValueItemProfile()
		{
			// Because IgnoreAllUnmapped follows ReverseMap, it shapes only the DTO-to-entity map.
			this.CreateMap<CompanyCustomDefinitionValueItem, CompanyCustomDefinitionValueItemWebDto>()
				.ReverseMap()
				.IgnoreAllUnmapped();
		}
	}
}
