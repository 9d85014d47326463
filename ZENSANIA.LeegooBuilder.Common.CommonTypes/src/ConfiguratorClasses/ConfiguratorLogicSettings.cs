using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    /// <summary>
    /// Represents the information that is passed to the logic engine.
    /// </summary>
    public class ConfiguratorLogicSettings
    {

        /// <summary>
        /// Gets or sets the mode with which to call the configurator logic web service method.
        /// </summary>
        /// <value>
        /// The mode with which to call the configurator logic web service method.
        /// </value>
        public ConfiguratorLogicServiceMode LogicServiceMode { get; set; }


        /// <summary>
        /// Gets or sets the name of the attribute.
        /// </summary>
        /// <value>
        /// The name of the attribute.
        /// </value>
        public string AttributeName { get; set; }

        /// <summary>
        /// Gets or sets the flag if the values shall be reset before.
        /// </summary>
        /// <value>
        /// The flag if the values shall be reset before.
        /// </value>
        public bool MustResetValues { get; set; }

        /// <summary>
        /// Gets or sets the flag if fixed values of attributes shall be ignored.
        /// </summary>
        /// <value>
        /// The flag if fixed values of attributes shall be ignored.
        /// </value>
        public bool IgnoreFixedAttributes { get; set; }

        /// <summary>
        /// Gets or sets the flag if the global attributes shall be re-loaded.
        /// </summary>
        /// <value>
        /// The flag if the global attributes shall be re-loaded.
        /// </value>
        public bool MustReloadGlobalAttributes { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfiguratorLogicSettings"/> class.
        /// </summary>
        public ConfiguratorLogicSettings()
        {
            // These match the bool defaults, so the constructor only makes the starting state
            // explicit; MustReloadGlobalAttributes and LogicServiceMode keep their type defaults.
            MustResetValues = false;
            IgnoreFixedAttributes = false;
        }
    }
}
