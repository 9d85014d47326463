/*
 * Request and result types for index maintenance. Each parameter type inherits ConnectionString
 * from MaintenanceInputParameterBase, and each result type carries a ProcessingTime.
 * OptimizeAllResults nests the results of a fragmentation scan and of a defragmentation.
 */
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.MaintenanceServiceClasses
{
    public class MaintenanceInputParameterBase
    {
        public ConnectionString ConnectionString { get; set; }
    }

    public class GetIndexFragmentationParameters : MaintenanceInputParameterBase
    {
        public List<IndexDefragmentationDetails> Indexes { get; set; }

        /// <summary>
        /// Indexes starts empty; by contrast, IndexFragmentationItems and DefragmentationDetails
        /// below have no initializer and start null.
        /// </summary>
        public GetIndexFragmentationParameters()
        {
            Indexes = new List<IndexDefragmentationDetails>();
        }
    }

    public class GetIndexFragmentationResults
    {
        public List<IndexFragmentation> IndexFragmentaton { get; set; }
        public double ProcessingTime { get; set; }
        public GetIndexFragmentationResults()
        {
            IndexFragmentaton = new List<IndexFragmentation>();
        }
    }

    public class DefragIndexesParameters : MaintenanceInputParameterBase
    {
        public DefragMode DefragMode { get; set; }
        /// <summary>
        /// Items taken from GetIndexFragmentationResults fit here unchanged, as both use
        /// IndexFragmentation.
        /// </summary>
        public List<IndexFragmentation> IndexFragmentationItems { get; set; }
    }

    public class DefragIndexesResults 
    {
        public List<IndexDeFragmentationReport> DefragmentationDetails { get; set; }
        public int NumberOfRebuiltIndexes { get; set; }
        public int NumberOfReorganizedIndexes { get; set; }

        public double ProcessingTime { get; set; }
    }

    public class OptimizeAllParameters : MaintenanceInputParameterBase
    {
    }

    public class OptimizeAllResults
    {
        public DefragIndexesResults DefragIndexesResults{ get; set; }
        public GetIndexFragmentationResults GetIndexFragmentationResults { get; set; }
        public double ProcessingTime { get; set; }
    }



}
