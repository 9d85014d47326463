namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	using System;

	/// <summary>
	/// defines different attributes of documents/templatesets etc
	/// </summary>
	[Flags]
	public enum DocumentSwitch
	{
		/// <summary>
		/// The default case: no custom configuration
		/// </summary>
		None = 0,

		/// <summary>
		/// being relevant at the copy process
		/// </summary>
		CopyRelevant = 1,
		IsReferenced = 2
	}
}
