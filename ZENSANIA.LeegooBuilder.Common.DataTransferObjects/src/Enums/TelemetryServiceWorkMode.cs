namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	using System;

	[Flags]
	public enum TelemetryServiceWorkMode
	{
		Disabled = 0,
		/// <summary>
		/// All (-1) sets both output modes.
		/// </summary>
		All = -1,
		CreateLocalLogFile = 1,
		StoreIntoDatabase = 2,
		// names TelemetryService uses for the same modes
		LogFile = CreateLocalLogFile,
		DataStore = StoreIntoDatabase,
	}
}
