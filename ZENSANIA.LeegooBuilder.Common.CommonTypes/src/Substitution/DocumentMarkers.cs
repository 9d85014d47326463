namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    /// <summary>
    /// This class describes Markers that will be replaced by their corresponding text
    /// </summary>
    public static class DocumentMarkers
    {
        /// <summary>
        /// Marker that responds the LongTitle property of the Proposal
        /// </summary>
        public const string ProposalLongTitle = @"<*BLT*>";

        /// <summary>
        /// Marker that responds to the Title Property of the project
        /// </summary>
        public const string ProjectLongTitle = @"<*PLT*>";

    }
}
