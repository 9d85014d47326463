namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	/// <summary>
	/// Gibt das Verwendungsziel der benutzerdefinierten Tabelle an.
	/// </summary>
	public enum CustomTableCategory
	{
		/// <summary>
		/// Verwendung auf dem Kalkulationsblatt
		/// </summary>
		Calculation = 1,

		/// <summary>
		/// Verwendung bei der Konfigurator-Parametrisierung
		/// </summary>
		Configuration = 2,

		/// <summary>
		/// Verwendung im Programmskript
		/// </summary>
		Script = 3,

		/// <summary>
		/// Verwendung bei der Dokumentengenerierung
		/// </summary>
		Report = 4,

		/// <summary>
		/// Verwendung als Serviceintegration für externe Fremdsysteme
		/// </summary>
		ExternalSystem = 5,

		/// <summary>
		/// Keine spezielle Verwendung angegeben.
		/// </summary>
		Other = 6
	}
}
