/*
 * Maps the project entity to ProjectWebDto and back, pairing same-named members.
 */
using AutoMapper;

using ZENSANIA.LeegooBuilder.Common.ClientAutomationWebApi.Contracts.Models;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.MappingProfiles.ClientAutomationWebApi.Project
{
	public sealed class ProjectProfile : Profile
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

		public ProjectProfile()
		{
			// The entity is fully qualified because, inside the ...ClientAutomationWebApi.Project
			// namespace, a bare Project resolves to that namespace rather than to the entity
			// class.
			this.CreateMap<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.Project, ZENSANIA.LeegooBuilder.Common.ClientAutomationWebApi.Contracts.Models.ProjectWebDto>()
				.ReverseMap();


		}



	}
}
