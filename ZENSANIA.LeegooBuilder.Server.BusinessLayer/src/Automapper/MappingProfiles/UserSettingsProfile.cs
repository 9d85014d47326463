/*
 * Maps user settings between UserSettingItem and UserSettingDto through explicit member pairs,
 * because the two types spell most members differently, for example UserSettingID versus
 * UserSettingsId, UserSettingParameter versus Parameter, and CreateDate versus CreationDate. Each
 * direction is written out as its own CreateMap.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.MappingProfiles
{
	using AutoMapper;

	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Usersettings;

	public sealed class UserSettingsProfile:Profile
	{
		public UserSettingsProfile()
		{
			// For entity to DTO, each ForMember names the DTO member and reads the matching entity
			// member. Context has the same name on both sides but is still listed explicitly.
			this.CreateMap<UserSettingItem, UserSettingDto>()
				.ForMember(x => x.UserSettingsId, y=>y.MapFrom(z=>z.UserSettingID))

				.ForMember(x => x.Context, y => y.MapFrom(z => z.Context))
				.ForMember(x => x.Parameter, y => y.MapFrom(z => z.UserSettingParameter))
				.ForMember(x => x.Value, y => y.MapFrom(z => z.UserSettingValue))

				.ForMember(x => x.UserId, y=>y.MapFrom(z=>z.UserID))

				.ForMember(x => x.CreationDate, y => y.MapFrom(z => z.CreateDate))
				.ForMember(x => x.ModificationDate, y => y.MapFrom(z => z.ModifyDate))

				.ForMember(x => x.CreatorId, y => y.MapFrom(z => z.CreatorID))
				.ForMember(x => x.ModifierId, y => y.MapFrom(z => z.ModifierID));
				
			// For DTO to entity, the same pairs are repeated with source and target swapped, so a
			// member added to one map must also be added here.
			this.CreateMap<UserSettingDto, UserSettingItem>()
				.ForMember(x => x.UserSettingID, y => y.MapFrom(z => z.UserSettingsId))

				.ForMember(x => x.Context, y => y.MapFrom(z => z.Context))
				.ForMember(x => x.UserSettingParameter, y => y.MapFrom(z => z.Parameter))
				.ForMember(x => x.UserSettingValue, y => y.MapFrom(z => z.Value))

				.ForMember(x => x.UserID, y => y.MapFrom(z => z.UserId))

				.ForMember(x => x.CreateDate, y => y.MapFrom(z => z.CreationDate))
				.ForMember(x => x.ModifyDate, y => y.MapFrom(z => z.ModificationDate))

				.ForMember(x => x.CreatorID, y => y.MapFrom(z => z.CreatorId))
				.ForMember(x => x.ModifierID, y => y.MapFrom(z => z.ModifierId))
				.ReverseMap();
		}
	}
}
