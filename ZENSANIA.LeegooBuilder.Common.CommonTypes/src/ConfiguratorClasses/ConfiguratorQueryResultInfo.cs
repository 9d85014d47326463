using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    /// <summary>
    /// Represents configurator query result information.
    /// </summary>
    [DataContract]
    public class ConfiguratorQueryResultInfo
    {
        /// <summary>
        /// Gets or sets the result value.
        /// </summary>
        /// <value>
        /// The result value.
        /// </value>
        [DataMember]
        public string ResultValue { get; set; }

        /// <summary>
        /// Gets or sets the substituted statement.
        /// </summary>
        /// <value>
        /// The substituted statement.
        /// </value>
        [DataMember]
        public string SubstitutedStatement { get; set; }
    }
}
