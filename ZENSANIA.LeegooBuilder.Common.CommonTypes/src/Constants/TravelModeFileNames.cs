namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants
{
    /// <summary>
    /// Fixed file names used for offline-mode transfer and its log; both sides of the transfer must
    /// use the same names.
    /// </summary>
    public static class TravelModeFileNames
	{

		/// <summary>
		/// File name for transfer of credentials
		/// </summary>
		public static readonly string TravelModeCredentialsFileName = "TravelModeCredentials.xml";
		/// <summary>
		/// File name for transfer of project details
		/// </summary>
		public static readonly string TravelModeProjectDetailsFileName = "TravelModeProjectDetails.xml";
		/// <summary>
		/// File name for transfer of proposal details
		/// </summary>
		public static readonly string TravelModeProposalDetailsFileName = "TravelModeProposalDetails.xml";

		/// <summary>
		/// File name for log file 
		/// </summary>
		public static readonly string TravelModeLogFileName = "TravelMode.log";

	}
}
