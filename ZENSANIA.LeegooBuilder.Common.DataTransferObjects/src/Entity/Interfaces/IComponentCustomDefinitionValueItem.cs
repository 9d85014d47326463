/*
 * Links a component to a component custom definition through three non-nullable Guids: the
 * definition, this value record's own key and the component. Unlike the element and
 * construction-kit value items, it carries no StringValue, only a nullable ValueSource code.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{
    public interface IComponentCustomDefinitionValueItem : ICreatorModifier
    {
        System.Guid ComponentCustomDefinitionID { get; set; }

        System.Guid ComponentCustomValuesItemID { get; set; }

        System.Guid ComponentID { get; set; }

        int? ValueSource { get; set; }
    }
}
