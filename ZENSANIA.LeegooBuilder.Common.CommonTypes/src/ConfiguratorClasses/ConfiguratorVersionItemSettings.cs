using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    /// <summary>
    /// Represents settings for opening a configurator version.
    /// </summary>
    [DataContract]
    public class ConfiguratorVersionItemSettings
    {
        /// <summary>
        /// Gets or sets the remark.
        /// </summary>
        [DataMember]
        public string Remark { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the release status.
        /// </summary>
        [DataMember]
        public ConfiguratorReleaseStatus ReleaseStatus { get; set; }

        /// <summary>
        /// Gets or sets the ConfiguratorVersionIDforGUICopy.
        /// </summary>
        [DataMember]
        public Guid? ConfiguratorVersionIDforGUICopy { get; set; }
    }
}
