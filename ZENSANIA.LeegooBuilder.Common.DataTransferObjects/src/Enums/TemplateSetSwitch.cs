namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	using System;

	/// <summary>
	/// defines different attributes of TemplateSets
	/// </summary>
	[Flags]
	public enum TemplateSetSwitch
	{
		None = 0,

		/// <summary>
		/// requires reading ScopeOfService values at Template preparation
		/// at document generation
		/// </summary>
		NeedsScopeOfServiceIndex = 1
	}
}
