using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    /// <summary>
    /// Represents a status message for the configurator (like progress information in nested rule calls).
    /// </summary>
    public class ConfiguratorStatusMessage
    {
        /// <summary>
        /// Gets or sets moment.
        /// </summary>
        /// <value>
        /// The moment.
        /// </value>
        public DateTime Time { get; set; }

        /// <summary>
        /// Gets or sets the configurator name.
        /// </summary>
        /// <value>
        /// The configurator name.
        /// </value>
        public string ConfiguratorName { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        public string Message { get; set; }


        /// <summary>
        /// Gets or sets the configuration item description.
        /// </summary>
        /// <value>
        /// The configuration item description.
        /// </value>
        public string ConfigurationItemDescription { get; set; }

        /// <summary>
        /// Gets or sets the configuration item position number.
        /// </summary>
        /// <value>
        /// The configuration item position number.
        /// </value>
        public string ConfigurationItemPositionNumber { get; set; }

        /// <summary>
        /// Gets or sets the duration.
        /// </summary>
        /// <value>
        /// The duration.
        /// </value>
        public long Duration { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [must translate message].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [must translate message]; otherwise, <c>false</c>.
        /// </value>
        public bool MustTranslateMessage { get; set; }


        /// <summary>
        /// Gets or sets the additional information.
        /// </summary>
        /// <value>
        /// The additional information.
        /// </value>
        public string AdditionalInformation { get; set; }


        /// <summary>
        /// Gets or sets a flag indicating whether the configurator is currently configuring.
        /// </summary>
        /// <value>
        /// A flag indicating whether the configurator is currently configuring.
        /// </value>
        public bool? IsConfiguring { get; set; }
    }
}
