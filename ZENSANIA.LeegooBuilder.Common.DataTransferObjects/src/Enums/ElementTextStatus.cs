namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	using System.Runtime.Serialization;

	[DataContract]
	[IsScriptRelevant]
	public enum ElementTextStatus
	{
		/// <summary>
		/// None
		/// </summary>
		None = 0,

		/// <summary>
		/// Editiert und überprüft
		/// </summary>
		Checked = 1,

		/// <summary>
		/// Korrekturbedarf bei übersetzten Texten
		/// </summary>
		Correction = 2,

		/// <summary>
		/// Editiert aber noch nicht überprüft
		/// </summary>
		Concept = 3,

		/// <summary>
		/// Not part of the statemachine but useable for regulary editing processes
		/// </summary>
		Check = 4,

		/// <summary>
		/// Not part of the statemachine but useable for regulary editing processes
		/// </summary>
		Release = 5,
		Ready = Release
	}
}
