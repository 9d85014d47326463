namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Models
{
	using System;
	using ProtoBuf;

	/// <summary>
	/// These numeric values are serialized by protobuf-net, so existing numbers must never be
	/// renumbered or reused.
	/// </summary>
	[ProtoContract]
	[IsScriptRelevant]
	public enum VarFieldType
	{
		None = 0,
		AttributeInheritance = 1,
		ProductlinienOption = 2,
		Protected = 3,
		PriceFamily = 4,
		PriceFactor = 5,
		Locked = 6,
		/// <summary>
		/// The forty PGStatement slots F01 to F40 map to 7 to 46 in sequence; for example, F10 is
		/// 16.
		/// </summary>
		PGStatement_F01 = 7,
		PGStatement_F02 = 8,
		PGStatement_F03 = 9,
		PGStatement_F04 = 10,
		PGStatement_F05 = 11,
		PGStatement_F06 = 12,
		PGStatement_F07 = 13,
		PGStatement_F08 = 14,
		PGStatement_F09 = 15,
		PGStatement_F10 = 16,
		PGStatement_F11 = 17,
		PGStatement_F12 = 18,
		PGStatement_F13 = 19,
		PGStatement_F14 = 20,
		PGStatement_F15 = 21,
		PGStatement_F16 = 22,
		PGStatement_F17 = 23,
		PGStatement_F18 = 24,
		PGStatement_F19 = 25,
		PGStatement_F20 = 26,
		PGStatement_F21 = 27,
		PGStatement_F22 = 28,
		PGStatement_F23 = 29,
		PGStatement_F24 = 30,
		PGStatement_F25 = 31,
		PGStatement_F26 = 32,
		PGStatement_F27 = 33,
		PGStatement_F28 = 34,
		PGStatement_F29 = 35,
		PGStatement_F30 = 36,
		PGStatement_F31 = 37,
		PGStatement_F32 = 38,
		PGStatement_F33 = 39,
		PGStatement_F34 = 40,
		PGStatement_F35 = 41,
		PGStatement_F36 = 42,
		PGStatement_F37 = 43,
		PGStatement_F38 = 44,
		PGStatement_F39 = 45,
		PGStatement_F40 = 46,

		/// <summary>
		/// on Client this property contains the <see cref="CC007_ElementMasterItem.EditState"/>-Value
		/// on Server the property is filled in bcPoPositionT.InsertData / bcPoPositionT.UpdateData
		/// </summary>
		EditState = 47,
		/// <summary>
		/// only for Server, filled in bcProposal.UpdateData
		/// </summary>
		EditStateWasReleased = 48,

		/// <summary>
		/// Calculation Band for position (used in POSTALK)
		/// a VQ-variable which holds a calculated band (default:cell E17)
		/// </summary>
		Band = 49,

		/// <summary>
		/// Referenzdatum für Position
		/// a VQ-Column which holds the reference-date
		/// </summary>
		PositionReferenceDate = 50,

		/// <summary>
		/// Defines stateless multiple callable flags
		/// this value is not stored on the datasource it is used on the client
		/// </summary>
		MultipleCallableFlags = 51,

		/// <summary>
		/// auf Client/Server den Dienstleistungsumfang-Index für Komponenten/Positionen speichern bzw. abfragen
		/// </summary>
		ScopeOfServiceIndex = 52
	}
}
