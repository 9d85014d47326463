/*
 * Flag set for configurator attribute values, with SpecialValue as its only bit.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	using System;

	[Flags]
	public enum ConfiguratorAttributeValueFlag
	{
		None = 0,
		SpecialValue = 1,
	}
}
