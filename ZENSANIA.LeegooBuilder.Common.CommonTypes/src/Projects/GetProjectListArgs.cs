using System;
using System.Collections.Generic;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Projects
{
    /// <summary>
    /// Parameters of a project list query. ExplicitIds, when given, win over every other filter.
    /// </summary>
    public class GetProjectListArgs
    {
        public FilterControlItemValues FilterCriteria { get; set; }

        public QuerySettings QuerySettings { get; set; }

        public ProjectLoadingFlags LoadingFlags { get; set; }

        /// <summary>
        /// Parent whose children are listed; null lists root projects.
        /// </summary>
        public Guid? ParentProjectId { get; set; }

        public List<Guid> ExplicitIds { get; set; }

        /// <summary>
        /// Projects the caller has already; they are left out of the result.
        /// </summary>
        public List<Guid> AlreadyLoadedKeyValues { get; set; }

        public bool LoadParentProjects { get; set; }

        public bool LoadSiblingProjects { get; set; }

        public bool LoadRoleBasedPermittedProjects { get; set; }

        public bool LoadCompleteBranch { get; set; }

        public bool IgnoreHierarchy { get; set; }

        public bool IgnoreAllFilters { get; set; }

        public bool? SubProjectsOnly { get; set; }

        public bool OnlyFavorites { get; set; }

        public bool UnVirtualizedMode { get; set; }
    }
}
