/*
 * Wraps a list of proposal entities returned by a list request.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Proposals
{
    public class GetProposalListResult
    {
        public System.Collections.Generic.List<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Proposal> Proposals { get; set; }

        /// <summary>
        /// Stores the passed list reference as it is, null included.
        /// </summary>
        public GetProposalListResult(System.Collections.Generic.List<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Proposal> proposals)
        {
            Proposals = proposals;
        }
    }
}
