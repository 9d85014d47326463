namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// The order and values are fixed because the text store records these entries in the same
	/// order.
	/// </summary>
	[IsScriptRelevant]
	[DataContract]
	// die Reihenfolge der Einträge genau beibehalten, da diese in der Textablage auch in dieser Reihenfolge erfasst sind!
	[Flags]
	public enum ElementTextSwitch
	{
		None = 0,

		ExportedForTranslation = 1
	}
}
