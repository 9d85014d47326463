using ZENSANIA.LeegooBuilder.Common.Security.Definitions;

namespace ZENSANIA.LeegooBuilder.Common.Validation.Client
{
    /// <summary>
    /// Claim names the ownership checks look for on the current principal.
    /// </summary>
    internal static class ApplicationConstants
    {
        /// <summary>
        /// The claim that carries the logged-in user's id.
        /// </summary>
        public const string ClaimOnUserId = LeegooBuilderClaimTypes.Userid;
    }
}
