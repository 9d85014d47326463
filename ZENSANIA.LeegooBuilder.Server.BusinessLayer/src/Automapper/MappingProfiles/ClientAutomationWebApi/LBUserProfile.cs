/*
 * Maps LBUser to LBUserWebDto and back, relying on same-named members.
 */
using AutoMapper;

using ZENSANIA.LeegooBuilder.Common.ClientAutomationWebApi.Contracts.Models;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.MappingProfiles.ClientAutomationWebApi
{
	public sealed class LBUserProfile : Profile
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

		public LBUserProfile()
		{
			// There is no explicit ForMember, so only members with matching names are copied.
			this.CreateMap<LBUser, LBUserWebDto>()
				.ReverseMap();
		}
	}
}
