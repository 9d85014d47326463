/*
 * User roles, each marked with a DataMember order equal to its own value, so External is 20 and
 * Admin 30.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[IsScriptRelevant]
	public enum UserRole
	{
		[DataMember(Order = (int)Default)]
		Default = 0,
		[DataMember(Order = (int)ReadOnly)]
		ReadOnly = 1,
		[DataMember(Order = (int)External)]
		External = 20,
		[DataMember(Order = (int)Admin)]
		Admin = 30
	}
}
