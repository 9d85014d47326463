using ZENSANIA.DataTransfer.DTO.DynamicQuery;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Proposals
{
    /// <summary>The query settings a proposal list request applies.</summary>
    public class ProposalDynamicQuery
    {
        public QuerySettings QuerySettings { get; set; }
    }
}
