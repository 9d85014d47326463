/*
 * Holds one local configuration attribute value: the value as text, an optional value Guid, unit,
 * data type and value source, with optional links to a component and a proposal. LocalAttributeID
 * is nullable, while LocalConfigurationAttributeID is the required key.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{
    public interface ILocalAttribute : ICreatorModifier
    {
        string AttributeValue { get; set; }

        System.Guid? ComponentID { get; set; }

        System.Guid? InternalProposalID { get; set; }

        System.Guid? LocalAttributeID { get; set; }

        System.Guid? LocalAttributeValueID { get; set; }

        System.Guid LocalConfigurationAttributeID { get; set; }

        int? Unit { get; set; }

        int? ValueSource { get; set; }

        string VariableDataType { get; set; }
    }
}
