using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Translation;

/// <summary>
/// Unknown is -1, which leaves New as 0, the value a default-initialized field gets.
/// </summary>
[Serializable, DataContract]
public enum TranslationState
{
	[DataMember(Order = 10)]
	Unknown = -1,
	[DataMember(Order = 20)]
	New = 0,
	[DataMember(Order = 30)]
	Outdated = 1,
	[DataMember(Order = 40)]
	Ok = 2,
	[DataMember(Order = 50)]
	Exported = 3
}
