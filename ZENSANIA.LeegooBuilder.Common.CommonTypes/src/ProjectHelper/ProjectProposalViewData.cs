/*
 * Pairs a view column definition with the index at which that column is shown.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ProjectHelper
{
    public class ProjectProposalViewData
    {
        public ViewColumnDefinition ViewColumnDefinition { get; set; }

        public int VisibleIndex { get; set; }
    }
}
