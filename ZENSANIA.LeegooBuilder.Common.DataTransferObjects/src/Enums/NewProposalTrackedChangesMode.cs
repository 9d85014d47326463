namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	/// <summary>
	/// Disabled (0) is the default.
	/// </summary>
	[IsScriptRelevant]
	public enum NewProposalTrackedChangesMode
	{
		/// <summary>
		/// Tracked Changes deaktiviert (Default)
		/// </summary>
		Disabled = 0,

		/// <summary>
		/// Nur aktuelle Revision änderbar
		/// </summary>
		MarkOnlyTheCurrentRevisionChanges = 1,

		/// <summary>
		/// History kann nachverfolgt werden
		/// </summary>
		TrackChangeHistory = 2,
		// names the business layer uses
		None = Disabled, Execute = MarkOnlyTheCurrentRevisionChanges, WriteProtect = TrackChangeHistory
	}
}
