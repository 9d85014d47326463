using System;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.CustomTools;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Proposals
{
    /// <summary>
    /// Arguments for finding the position of ProposalId inside the list defined by the same filter
    /// and query settings. A null ProjectId means no project restriction.
    /// </summary>
    public class GetProposalIndexArgs
    {
        public Guid? ProjectId { get; set; }
        public Guid ProposalId { get; set; }
        public FilterControlItemValues FilterCriteria { get; set; }
        public QuerySettings QuerySettings { get; set; }
        public ProjectAndProposalViewOptionalCustomScriptParameters ProjectAndProposalViewOptionalCustomScriptParameters { get; set; }
    }
}
