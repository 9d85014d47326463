/*
 * Column pinning states; FixedToLeft and FixedToRight implicitly get 1 and 2, and the trailing
 * names alias them.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	using System.Runtime.Serialization;

	[DataContract(Name = "ColumnFixation")]
	public enum ColumnFixation
	{
		[EnumMember]
		NotFixed = 0,
		[EnumMember]
		FixedToLeft,
		[EnumMember]
		FixedToRight,
		None = NotFixed,
		Right = FixedToRight,
		LeftTight = FixedToLeft
	}
}
