namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	//StatusFixed enthält immer den vorigen Status (z.B. bei Freigabe wird der Status in StatusFixed aufgehoben)
	[IsScriptRelevant]
	public enum StatusFixed
	{
		UnReleased = 0,
		Released = 1,
		ReleaseCanceled = 2,
		MarkedForExport = 3,
		Fixed = Released,
		// proposals imported with dummy data (not exported again)
		InvalidDataIncompatibility = 4,
		Buchbar = Released
	}
}
