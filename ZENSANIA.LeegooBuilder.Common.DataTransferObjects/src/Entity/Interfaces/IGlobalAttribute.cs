/*
 * Holds one global configuration attribute value: the value as text plus an optional value Guid,
 * unit, data type, value source, special requirement and information text. It has optional links
 * to a component, a proposal and a configurator attribute, and GlobalConfigurationAttributeID is
 * its required key.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{
    public interface IGlobalAttribute : ICreatorModifier
    {

        string AttributeValue { get; set; }

        System.Guid? AttributeValueID { get; set; }

        System.Guid? ComponentID { get; set; }

        System.Guid? ConfiguratorAttributeID { get; set; }

        System.Guid GlobalConfigurationAttributeID { get; set; }

        string InformationText { get; set; }

        System.Guid? InternalProposalID { get; set; }

        /// <summary>
        /// IsInvisible and RequirementStatus are nullable ints, so an unset record reports null
        /// rather than a default.
        /// </summary>
        int? IsInvisible { get; set; }

        int? RequirementStatus { get; set; }

        string SpecialRequirement { get; set; }

        int? Unit { get; set; }
        
        int? ValueSource { get; set; }

        string VariableDataType { get; set; }
    }
}
