using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    /// <summary>
    /// Represents information about debug attributes like configurator id and configuration item ID.
    /// </summary>
    [DataContract]
    public class DebugAttributesInfo
    {
        /// <summary>
        /// Gets or sets the configurator attribute infos.
        /// </summary>
        /// <value>
        /// The configurator attribute infos.
        /// </value>
        [DataMember]
        public IEnumerable<ConfiguratorAttributeInfo> ConfiguratorAttributeInfos { get; set; }

        /// <summary>
        /// Gets or sets the current configuration item ID.
        /// </summary>
        /// <value>
        /// The current configuration item ID.
        /// </value>
        [DataMember]
        public Guid? CurrentConfigurationItemID { get; set; }


        /// <summary>
        /// Gets or sets the current configurator ID.
        /// </summary>
        /// <value>
        /// The current configurator ID.
        /// </value>
        [DataMember]
        public Guid? CurrentConfiguratorID { get; set; }
    }
}
