/*
 * Data contracts for a checked-out script: its base path, id, name and a list of files. Each file
 * carries a relative path and byte content in two separate members.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class ScriptCheckoutFiles
    {
        /// <summary>The working directory up to (and including) the script folder.</summary>
        [DataMember]
        public string ScriptCheckoutBasePath { get; set; }
        [DataMember]
        public Guid ScriptId { get; set; }
        [DataMember]
        public string ScriptName { get; set; }
        /// <summary>
        /// Starts as an empty list, so a newly constructed instance has a non-null Files.
        /// </summary>
        [DataMember]
        public List<ScriptCheckoutFile> Files { get; set; } = new();
    }

    [DataContract]
    public class ScriptCheckoutFile
    {
        /// <summary>Path relative to the working directory.</summary>
        [DataMember]
        public string RelativePath { get; set; }
        [DataMember]
        public byte[] Content { get; set; }
        [DataMember]
        public byte[] ContentBytes { get; set; }
    }
}
