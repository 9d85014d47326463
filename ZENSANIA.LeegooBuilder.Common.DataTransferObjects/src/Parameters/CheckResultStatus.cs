namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters
{


	/// <summary>
	/// enthält Informationen, welcher Status ein Wert mitbringt.
	/// </summary>
	public enum CheckResultStatus
	{
		/// <summary>
		/// unbekannt 
		/// </summary>
		Unknown = 1,

		/// <summary>
		/// Attribut wurde neu übergeben 
		/// </summary>
		New,

		/// <summary>
		/// geändert oder korrigiert 
		/// </summary>
		Changed,

		/// <summary>
		/// Attribut gelöscht 
		/// ID und Code enthalten die gelöschten Werte 
		/// </summary>
		Delete,
		// Other names callers use.
		Created = New,
		Deleted = Delete,
		DeletedResource = 5
	}
}
