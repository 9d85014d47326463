namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	using System.Runtime.Serialization;

	/// <summary>
	/// Only two states; ElementTextStatus uses different numbers for similar names.
	/// </summary>
	[DataContract]
	[IsScriptRelevant]
	public enum ComponentTextStatus
	{
		/// <summary>
		/// Editiert aber noch nicht überprüft
		/// </summary>
		Concept = 0,
		/// <summary>
		/// Editiert und überprüft
		/// </summary>
		Checked = 1,
		Fixed = Checked
	}
}
