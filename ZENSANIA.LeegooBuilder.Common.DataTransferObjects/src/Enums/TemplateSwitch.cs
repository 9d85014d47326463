namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	using System;

	/// <summary>
	/// defines different attributes of Templates
	/// </summary>
	[Flags]
	public enum TemplateSwitch
	{
		None = 0,

		/// <summary>
		/// defines whether a template is relevant on document generation
		/// </summary>
		ShowInDocumentGenerator = 1,

		/// <summary>
		/// defines whether a template is subsequent to the new one in a template set
		/// </summary>
		IsSubsequent = 2,

		/// <summary>
		/// requires reading ScopeOfService values at Template preparation
		/// at document generation
		/// </summary>
		NeedsScopeOfServiceIndex = 4,
		Visible = ShowInDocumentGenerator
	}
}
