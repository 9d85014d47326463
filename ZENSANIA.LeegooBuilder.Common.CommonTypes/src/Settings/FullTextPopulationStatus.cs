/*
 * Lists the population states of a full-text index as data-contract serializable members numbered
 * 0 to 5. It adds a second set of names that reuse those numbers.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings
{
    [Serializable]
    [DataContract]
    public enum FullTextPopulationStatus
    {
        [EnumMember]
        NotCreated = 0,

        [EnumMember]
        New = 1,

        [EnumMember]
        Idle = 2,

        [EnumMember]
        FullPopulationInProgress = 3,

        [EnumMember]
        IncrementalPopulationInProgress = 4,

        [EnumMember]
        Unknown = 5,

        // names FullTextSearchManager uses for the same states
        None = NotCreated,
        /// <summary>
        /// Each alias adds no value of its own: PopulationInProgress is 3, so it compares equal to
        /// FullPopulationInProgress.
        /// </summary>
        PopulationInProgress = FullPopulationInProgress,
        ChangeTrackingInProgress = IncrementalPopulationInProgress,
        Unavailable = Unknown
    }
}
