/*
 * Registers a two-way AutoMapper map between CustomDefinitionValueInfos and
 * CompanyCustomDefinitionItemWebDto, pairing members by matching names.
 */
using AutoMapper;

using ZENSANIA.LeegooBuilder.Common.ClientAutomationWebApi.Contracts.Models;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.MappingProfiles.ClientAutomationWebApi.Company
{
	public sealed class CompanyCustomDefinitionItemProfile : Profile
	{
		/// <summary>
		/// Gives the profile the bare class name from Type.Name, without the namespace.
		/// </summary>
		public override string ProfileName
		{
			get
			{
				return this.GetType().Name;
			}
		}

		public CompanyCustomDefinitionItemProfile()
		{
			// IgnoreAllUnmapped is chained after ReverseMap, so it applies only to the
			// DTO-to-CustomDefinitionValueInfos direction.
			this.CreateMap<CustomDefinitionValueInfos, CompanyCustomDefinitionItemWebDto>()
				.ReverseMap()
				.IgnoreAllUnmapped();
		}
	}
}
