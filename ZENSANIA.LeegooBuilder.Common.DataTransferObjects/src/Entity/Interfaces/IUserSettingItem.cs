/*
 * Declares one per-user setting: a parameter name and its string value, grouped by Context and
 * keyed by UserSettingID.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{
	using System;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

	public interface IUserSettingItem : ICreatorModifier
	{
		string Context { get; set; }

		Guid UserID { get; set; }

		Guid UserSettingID { get; set; }

		string UserSettingParameter { get; set; }

		string UserSettingValue { get; set; }
	}
}
