using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Files
{

    /// <summary>
    /// Request for several files. FileIds has no initializer, so it is null unless the caller sets
    /// it. Skip and Take are nullable, so either may be left out.
    /// </summary>
    [DataContract]
    [Serializable]
    public class LoadFileListArgs
    {

        /// <summary>
        /// The file ids to load.
        /// </summary>
        [DataMember(Order = 10)]
        public List<Guid> FileIds { get; set; }

        /// <summary>
        /// Skip.
        /// </summary>
        [DataMember(Order = 20)]
        public System.Int32? Skip { get; set; }

        /// <summary>
        /// Take.
        /// </summary>
        [DataMember(Order = 30)]
        public System.Int32? Take { get; set; }
    }
}
