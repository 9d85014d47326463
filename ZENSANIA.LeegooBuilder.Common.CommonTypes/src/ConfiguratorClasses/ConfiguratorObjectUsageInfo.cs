using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    /// <summary>
    /// Represents configurator object usage information.
    /// </summary>
    [DataContract]
    public class ConfiguratorObjectUsageInfo
    {
        /// <summary>
        /// Gets or sets the type of the usage.
        /// </summary>
        /// <value>
        /// The type of the usage.
        /// </value>
        [DataMember]
        public ConfiguratorObjectUsageType UsageType { get; set; }


        /// <summary>
        /// Gets or sets the reference ID.
        /// </summary>
        /// <value>
        /// The reference ID.
        /// </value>
        [DataMember]
        public Guid ReferenceID { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the validity period of the configurator version since when it has been created or used for the last time.
        /// </summary>
        /// <value>
        /// The version valid from.
        /// </value>
        [DataMember]
        public string VersionValidFrom { get; set; }

        /// <summary>
        /// Gets or sets the validity period of the configurator version since when it was last used.
        /// </summary>
        /// <value>
        /// The version valid to.
        /// </value>
        [DataMember]
        public string VersionValidTo { get; set; }

        /// <summary>
        /// Gets or sets the configurator release status.
        /// </summary>
        [DataMember]
        public ConfiguratorReleaseStatus? ReleaseStatus { get; set; }


        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value>
        /// The comment.
        /// </value>
        [DataMember]
        public string Comment { get; set; }



        /// <summary>
        /// Gets or sets the creator.
        /// </summary>
        /// <value>
        /// The creator.
        /// </value>
        [DataMember]
        public Guid? Creator { get; set; }

        /// <summary>
        /// Gets or sets the create date.
        /// </summary>
        /// <value>
        /// The create date.
        /// </value>
        [DataMember]
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// Gets or sets the modifier.
        /// </summary>
        /// <value>
        /// The modifier.
        /// </value>
        [DataMember]
        public Guid? Modifier { get; set; }

        /// <summary>
        /// Gets or sets the modify date.
        /// </summary>
        /// <value>
        /// The modify date.
        /// </value>
        [DataMember]
        public DateTime? ModifyDate { get; set; }

        /// <summary>
        /// Gets or sets the type of the error.
        /// </summary>
        /// <value>
        /// The type of the error.
        /// </value>
        [DataMember]
        public ConfiguratorObjectErrorType ErrorType { get; set; }

    }
}
