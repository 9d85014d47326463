/*
 * Flag set for configuration items; All is -1, so every bit is set.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	using System;

	[IsScriptRelevant]
	[Flags]
	public enum ConfigurationItemSwitch
	{
		None = 0,
		All = -1,
		BlockConfiguratorEditing = 1
	}
}
