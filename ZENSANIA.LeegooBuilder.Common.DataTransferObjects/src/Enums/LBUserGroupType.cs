/*
 * User group types; the first two take their DataMember order from UserRole values, so Default
 * gives 0 and ReadOnly gives 1.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[IsScriptRelevant]
	public enum LBUserGroupType
	{
		[DataMember(Order = (int)UserRole.Default)]
		GroupsRights = 0,

		[DataMember(Order = (int)UserRole.ReadOnly)]
		UserGroups = 1,

		/// <summary>
		/// Rechtegruppe Angebote und Projekte
		/// </summary>
		[DataMember(Order = 2)]
		ProjectAndProposalRights = 2,
	}
}
