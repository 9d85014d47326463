/*
 * Stores one element's value for an element custom definition as a string, joining
 * ElementCustomDefinitionID and ElementID with its own key. ElementID here is a required Guid,
 * whereas IElement.ElementID is a string.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{
    public interface IElementCustomDefinitionValueItem : ICreatorModifier
    {
        System.Guid ElementCustomDefinitionID { get; set; }

        System.Guid ElementCustomValuesItemID { get; set; }

        System.Guid ElementID { get; set; }

        string StringValue { get; set; }
    }
}
