/*
 * Registers a two-way map between CustomDefinitionValueInfos and
 * ProjectCustomDefinitionItemWebDto, pairing members by matching names.
 */
using AutoMapper;

using ZENSANIA.LeegooBuilder.Common.ClientAutomationWebApi.Contracts.Models;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.MappingProfiles.ClientAutomationWebApi.Project
{
	public sealed class ProjectCustomDefinitionItemProfile : Profile
	{
		/// <summary>
		/// Gives the profile the bare class name from Type.Name.
		/// </summary>
		public override string ProfileName
		{
			get
			{
				return this.GetType().Name;
			}
		}

		public ProjectCustomDefinitionItemProfile()
		{
			// IgnoreAllUnmapped is chained after ReverseMap, so it applies only to the
			// DTO-to-CustomDefinitionValueInfos direction.
			this.CreateMap<CustomDefinitionValueInfos, ProjectCustomDefinitionItemWebDto>()
				.ReverseMap()
				.IgnoreAllUnmapped();
		}
	}
}
