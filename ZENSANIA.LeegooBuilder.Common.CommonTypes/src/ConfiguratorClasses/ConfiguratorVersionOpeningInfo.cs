namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    /// <summary>
    /// Represents the configurator version opening information for the dialog.
    /// </summary>
    public class ConfiguratorVersionOpeningInfo
    {
        /// <summary>
        /// Gets or sets the current version of the configurator.
        /// </summary>
        public ConfiguratorVersionItemInfo ConfiguratorVersionItemInfo { get; set; }

        /// <summary>
        /// Gets or sets the released version.
        /// </summary>
        /// <value>
        /// The released version.
        /// </value>
        public ConfiguratorVersionItemInfo ReleasedConfiguratorVersionItemInfo { get; set; }

        /// <summary>
        /// Gets or sets the version for the test mode.
        /// </summary>
        /// <value>
        /// The version for the test mode.
        /// </value>
        public ConfiguratorVersionItemInfo TestModeConfiguratorVersionItemInfo { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the new version should take over all entries in other tables.
        /// </summary>
        public bool DoNotAssignNewVersion { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the new version shall be used for all configurators inside the assembly.
        /// </summary>
        public bool DoNotAssignNewVersionsToAllConfigurators { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the configurator version dialog shall be displayed.
        /// </summary>
        public bool DoNotShowVersionDialog { get; set; }
    }
}
