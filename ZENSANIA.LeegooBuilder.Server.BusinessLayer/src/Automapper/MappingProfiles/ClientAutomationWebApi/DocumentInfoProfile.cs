/*
 * Maps DocumentInfo to DocumentInfoWebDto and back, relying on same-named members.
 */
using AutoMapper;

using ZENSANIA.LeegooBuilder.Common.ClientAutomationWebApi.Contracts.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.MappingProfiles.ClientAutomationWebApi
{
	public sealed class DocumentInfoProfile : Profile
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

		public DocumentInfoProfile()
		{
			// There is no explicit ForMember, so only members with matching names are copied.
			this.CreateMap<DocumentInfo, DocumentInfoWebDto>()
				.ReverseMap();
		}
	}
}
