namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters
{
	/// <summary>
	/// Severity rises with the value, so Error (3) is the highest.
	/// </summary>
	public enum CheckResultType
	{
		/// <summary>
		/// Normales Ergebnis, keine Fehler
		/// </summary>
		Success = 1,

		/// <summary>
		/// Warnung, führt zu Fehlern in anderen Komponenten
		/// </summary>
		Warning = 2,

		/// <summary>
		/// Fehlercode (der Fehler muss behoben werden um fortfahren zu können)
		/// </summary>
		Error = 3,
		Info = 4
	}
}
