/*
 * Registers a two-way map between CustomDefinitionValueInfos and
 * ProposalCustomDefinitionItemWebDto, pairing members by matching names.
 */
using AutoMapper;

using ZENSANIA.LeegooBuilder.Common.ClientAutomationWebApi.Contracts.Models;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.MappingProfiles.ClientAutomationWebApi.Proposal
{
	public sealed class ProposalCustomDefinitionItemProfile : Profile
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

		public ProposalCustomDefinitionItemProfile()
		{
			// IgnoreAllUnmapped is chained after ReverseMap, so it applies only to the
			// DTO-to-CustomDefinitionValueInfos direction.
			this.CreateMap<CustomDefinitionValueInfos, ProposalCustomDefinitionItemWebDto>()
				.ReverseMap()
				.IgnoreAllUnmapped();
		}
	}
}
