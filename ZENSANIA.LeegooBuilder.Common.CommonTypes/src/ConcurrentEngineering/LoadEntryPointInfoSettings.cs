using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConcurrentEngineering
{
    /// <summary>
    /// Represents settings needed to load the items
    /// </summary>
    [DataContract]
    public class LoadEntryPointInfoSettings
    {
        /// <summary>
        /// Gets or sets the internal ID of the proposal
        /// </summary>
        [DataMember]
        public Guid InternalProposalID { get; set; }

        /// <summary>
        /// Gets or sets the flag that defines whether all components for the given entrypoint should be loaded
        /// </summary>
        [DataMember]
        public bool MustLoadAllComponents { get; set; }

        /// <summary>
        /// Gets or sets the flag that defines whether only checkedout items should be loaded
        /// </summary>
        [DataMember]
        public bool OnlyCheckedout { get; set; }

        /// <summary>
        /// Gets or sets the flag that defines whether the released componenets for view only editing by proposal user itself should be loaded
        /// </summary>
        [DataMember]
        public bool IncludeViewOnly { get; set; }
    }
}
