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
        /// <summary>The view's script parameters, as the index adapter takes them.</summary>
        public ProjectAndProposalViewOptionalCustomScriptParameters Parameter => ProjectAndProposalViewOptionalCustomScriptParameters;
        /// <summary>The proposal selected in the overview; handed back as the current proposal.</summary>
        public Guid? SelectedInOverviewInternalProposalId { get; set; }
    }
}
