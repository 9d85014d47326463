/*
 * Types view data for data-contract serialization; default(ViewDataType) equals its single named
 * value, Unknown.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	[Serializable]
	[DataContract]
	[IsScriptRelevant]
	public enum ViewDataType
	{
		/// <summary>
		/// The only member.
		/// </summary>
		[EnumMember]
		Unknown = 0,
	}
}
