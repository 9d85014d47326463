using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Files
{

    /// <summary>
    /// Request to load a single file by id. IncludeFileData defaults to false when it is not set.
    /// </summary>
    [DataContract]
    [Serializable]
    public class LoadFileArgs
    {

        /// <summary>
        /// The file id.
        /// </summary>
        [DataMember(Order = 10)]
        public System.Guid FileId { get; set; }

        /// <summary>
        /// Determines wether the file data must be included or not.
        /// </summary>
        [DataMember(Order = 20)]
        public System.Boolean IncludeFileData { get; set; }
    }
}
