using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    /// <summary>
    /// Represents a configurator version.
    /// </summary>
    [DataContract]
    [IsScriptRelevant]
    public class ConfiguratorVersionItemInfo
    {
        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        [DataMember]
        public Guid ID { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the configurator release status.
        /// </summary>
        [DataMember]
        public ConfiguratorReleaseStatus? ConfiguratorReleaseStatus { get; set; }


        /// <summary>
        /// Gets or sets the configurator release status (Text version).
        /// </summary>
        public string ReleaseStatusAsString { get; set; }


        /// <summary>
        /// Gets or sets the remark.
        /// </summary>
        [DataMember]
        public string Remark { get; set; }

        /// <summary>
        /// Gets or sets the name of the configurator referenced by this version.
        /// </summary>
        [DataMember]
        public string ConfiguratorName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance can use version.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can use version; otherwise, <c>false</c>.
        /// </value>
        public bool CanUseVersion { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether the progress bar shall be suppressed while opening.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the progress bar shall be suppressed while opening; otherwise, <c>false</c>.
        /// </value>
        public bool? IsConfiguratorSuppressProgressbarWhileOpening { get; set; }




        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // A null name or version becomes empty text, leaving a leading or trailing space.
            return ConfiguratorName + " " + Version;
        }


    }
}
