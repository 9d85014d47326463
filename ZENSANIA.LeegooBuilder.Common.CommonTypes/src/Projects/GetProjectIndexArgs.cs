using System;
using System.Collections.Generic;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Projects
{
    /// <summary>
    /// Parameters to find the position of a project (by id or code) in a project list query.
    /// </summary>
    public class GetProjectIndexArgs
    {
        public Guid ProjectId { get; set; }

        public string ProjectCode { get; set; }

        public Guid? ParentProjectId { get; set; }

        public List<Guid> ExplicitIds { get; set; }

        public FilterControlItemValues FilterCriteria { get; set; }

        public QuerySettings QuerySettings { get; set; }

        public ProjectLoadingFlags LoadingFlags { get; set; }

        public Dictionary<string, object> CustomValues { get; set; }
    }
}
