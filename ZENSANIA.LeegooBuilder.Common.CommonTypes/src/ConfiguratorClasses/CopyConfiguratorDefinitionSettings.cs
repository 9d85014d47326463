using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses;
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    /// <summary>
    /// Represents settings to copy attribute definition and/or technical master data information.
    /// </summary>
    public class CopyConfiguratorDefinitionSettings : BindableBase
    {
        /// <summary>
        /// Gets or sets the source configurator ID.
        /// </summary>
        /// <value>
        /// The source configurator ID.
        /// </value>
        public Guid? SourceConfiguratorID { get { return _sourceConfiguratorID; } set { SetProperty(ref _sourceConfiguratorID, value); } } Guid? _sourceConfiguratorID;



        /// <summary>
        /// Gets or sets the name of the new configurator.
        /// </summary>
        /// <value>
        /// The name of the new configurator.
        /// </value>
        public string NewConfiguratorName { get { return _newConfiguratorName; } set { SetProperty(ref _newConfiguratorName, value); } } string _newConfiguratorName;

        /// <summary>
        /// Gets the new name of the attribute definition.
        /// </summary>
        /// <value>
        /// The new name of the attribute definition.
        /// </value>
        public string NewAttributeDefinitionName
        {
            get
            {
                // Empty name yields null, so no definition name is offered before a configurator
                // name is entered.
                if (!String.IsNullOrEmpty(NewConfiguratorName))
                {
                    // For example, "Pump" gives "Pump_Definition"; this is derived and not stored,
                    // so it always follows the current name.
                    return NewConfiguratorName + "_Definition";
                }
                else
                {
                    // Only the properties using SetProperty raise change notification;
                    // NewAttributeDefinitionName gets none of its own when NewConfiguratorName
                    // changes.
                    return null;
                }
            }
        }

        
        /// <summary>
        /// Gets or sets the new configurator description.
        /// </summary>
        /// <value>
        /// The new configurator description.
        /// </value>
        public string NewConfiguratorDescription { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether copy attribute definition.
        /// </summary>
        /// <value>
        ///   <c>true</c> if must copy attribute definition; otherwise, <c>false</c>.
        /// </value>
        public bool MustCopyAttributeDefinition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether must copy attribute rules.
        /// </summary>
        /// <value>
        ///   <c>true</c> if must copy attribute rules; otherwise, <c>false</c>.
        /// </value>
        public bool MustCopyAttributeRules { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether copy construction kit.
        /// </summary>
        /// <value>
        ///   <c>true</c> if must copy construction kit; otherwise, <c>false</c>.
        /// </value>
        public bool MustCopyConstructionKit { get { return _mustCopyConstructionKit; } set { SetProperty(ref _mustCopyConstructionKit, value); } } bool _mustCopyConstructionKit;


        /// <summary>
        /// Gets or sets a value indicating whether copy construction kit rules.
        /// </summary>
        /// <value>
        ///   <c>true</c> if must copy element rules; otherwise, <c>false</c>.
        /// </value>
        public bool MustCopyElementRules { get { return _mustCopyElementRules; } set { SetProperty(ref _mustCopyElementRules, value); } } bool _mustCopyElementRules;


        /// <summary>
        /// Gets or sets the new root element ID.
        /// </summary>
        /// <value>
        /// The new root element ID.
        /// </value>
        public string NewRootElementID { get { return _newRootElementID; } set { SetProperty(ref _newRootElementID, value); } } string _newRootElementID;

        /// <summary>
        /// Gets or sets the master structure ID.
        /// </summary>
        /// <value>
        /// The master structure ID.
        /// </value>
        public Guid? MasterStructureID { get { return _masterStructureID; } set { SetProperty(ref _masterStructureID, value); } } Guid? _masterStructureID;
    }
}
