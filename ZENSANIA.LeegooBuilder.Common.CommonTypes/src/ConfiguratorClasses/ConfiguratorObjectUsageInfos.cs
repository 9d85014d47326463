using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    /// <summary>
    /// Represents configurator object usage information.
    /// </summary>
    [DataContract]
    public class ConfiguratorObjectUsageInfos : List<ConfiguratorObjectUsageInfo>
    {
        /// <summary>
        /// Gets or sets the found expression usages.
        /// </summary>
        /// <value>
        /// The found expression usages.
        /// </value>
        [DataMember]
        public List<string> FoundExpressionUsages { get; set; }
    }
}
