/*
 * Collects the settings of one proposal list request: explicit ids, filter criteria, loading
 * flags, a favorites switch, role-based loading, project scope, view script parameters and query
 * settings. All members are settable and none is validated here.
 */
using System;
using System.Collections.Generic;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.CustomTools;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Proposals
{
    public class GetProposalListArgs
    {
        /// <summary>
        /// Ids appear in two forms, as Guids and as strings, in separate lists.
        /// </summary>
        public List<Guid> ExplicitIds { get; set; }
        public List<string> ExplicitProposalIds { get; set; }
        public FilterControlItemValues FilterCriteria { get; set; }
        public ProposalLoadingFlags LoadingFlags { get; set; }
        public bool OnlyFavorites { get; set; }   
        public ProjectAndProposalViewOptionalCustomScriptParameters ProjectAndProposalViewOptionalCustomScriptParameters { get; set; }
        /// <summary>
        /// Nullable, so a request can leave the project unset.
        /// </summary>
        public Guid? ProjectId { get; set; }
        public QuerySettings QuerySettings { get; set; }
        public bool LoadRoleBasedPermittedProposals { get; set; }
        /// <summary>Culture the loaded proposals are prepared in.</summary>
        public string TranslationCulture { get; set; }
        /// <summary>The query settings of the request as the dynamic query applies them.</summary>
        public ProposalDynamicQuery DynamicQuery => QuerySettings == null ? null : new ProposalDynamicQuery { QuerySettings = QuerySettings };
    }
}
