using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    /// <summary>
    /// Represents settings for the debug query.
    /// </summary>
    public class DebugQuerySettings
    {
        /// <summary>
        /// Gets or sets the configurator lookup.
        /// </summary>
        /// <value>
        /// The configurator lookup.
        /// </value>
        public ConfiguratorLookup ConfiguratorLookup { get; set; }


        /// <summary>
        /// Gets or sets the logic service mode.
        /// </summary>
        /// <value>
        /// The logic service mode.
        /// </value>
        public ConfiguratorLogicServiceMode LogicServiceMode { get; set; }

        /// <summary>
        /// Gets or sets the parameter usage of query.
        /// </summary>
        /// <value>
        /// The parameter usage of query.
        /// </value>
        public string ParameterUsageOfQuery { get; set; }
    }
}
