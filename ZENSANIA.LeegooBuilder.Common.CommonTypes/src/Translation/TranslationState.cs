/*
 * Translation states as data contract members; Unknown is -1, so default(TranslationState) is New.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Translation;

[Serializable, DataContract]
public enum TranslationState
{
	[EnumMember]
	Unknown = -1,
	[EnumMember]
	New = 0,
	[EnumMember]
	Outdated = 1,
	[EnumMember]
	Ok = 2,
	[EnumMember]
	Exported = 3
}
