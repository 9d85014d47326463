using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Server.Entities;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
    public class AttributeLogicExecuterStatus
    {
        /// <summary>
        /// Nothing here bounds this counter; callers own incrementing and decrementing it in pairs.
        /// </summary>
        public int SuspendLogicCounter { get; set; }
        public string AttributeNameForSingleLogicRun { get; set; }
        public bool IsLogicRunning { get; set; }

        #region Bidirectional evaluation counters
        /// <summary>
        /// Counts C# logic evaluations since last user input (Mode 2: Value Change without dedicated event).
        /// </summary>
        public int BidirectionalEvaluationCount { get; set; }

        /// <summary>
        /// Tracks which attributes triggered logic evaluations without explicit user input (Mode 2).
        /// </summary>
        public List<string> LastEvaluatedBidirectionalAttributes { get; set; }
        #endregion

        public GetAttrUsageInfos GetAttrUsageInfos { get; set; }

        public AttributeLogicExecuterStatus()
        {
            // Redundant with the default value of bool; the constructor sets nothing else, so
            // LastEvaluatedBidirectionalAttributes and GetAttrUsageInfos start as null until a
            // caller assigns them.
            IsLogicRunning = false;
        }
    }
}
