using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    /// <summary>
    /// Parameters for validating a new proposal ID
    /// </summary>
    public class ValidateNewProposalIdArgs
    {
        /// <summary>
        /// ProposalID to validate (via %ID%)
        /// </summary>
        public string ProposalID { get; set; }

        /// <summary>
        /// The mode for proposal creation 
        /// </summary>
        public NewProposalCreationMode CreationMode { get; set; }

        /// <summary>
        /// Project the target variant or proposal belongs to
        /// </summary>
        public Project DestinationProject { get; set; }

        /// <summary>
        /// Proposal the target variant or proposal will be based on; will be null for model creation
        /// </summary>
        public Proposal SourceProposal { get; set; }

        /// <summary>
        /// All properties start null or default; callers fill them before invoking the script.
        /// </summary>
        public ValidateNewProposalIdArgs() { }
    }

    /// <summary>
    /// Result of validating a new proposal ID
    /// </summary>
    public class ValidateNewProposalIdResult
    {
        /// <summary>
        /// Whether the new proposal ID should be accepted
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// Optional custom error message 
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Proposal ID as determined by the user script
        /// May be null to fall back to the default Leegoo proposal ID
        /// </summary>
        public string NewProposalId { get; set; }

        /// <summary>
        /// IsValid defaults to false, so a script must set it explicitly to accept the ID.
        /// </summary>
        public ValidateNewProposalIdResult() { }
    }
}
