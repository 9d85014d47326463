/*
 * Maps the proposal entity to ProposalWebDto and back, pairing same-named members.
 */
using AutoMapper;

using ZENSANIA.LeegooBuilder.Common.ClientAutomationWebApi.Contracts.Models;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.MappingProfiles.ClientAutomationWebApi.Proposal
{
	public sealed class ProposalProfile : Profile
	{
		/// <summary>
		/// Profile name is the bare class name.
		/// </summary>
		public override string ProfileName
		{
			get
			{
				return this.GetType().Name;
			}
		}

		public ProposalProfile()
		{
			// The entity is fully qualified because, inside the ...ClientAutomationWebApi.Proposal
			// namespace, a bare Proposal resolves to that namespace rather than to the entity
			// class.
			this.CreateMap<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal, ZENSANIA.LeegooBuilder.Common.ClientAutomationWebApi.Contracts.Models.ProposalWebDto>()
				.ReverseMap();


		}



	}
}
