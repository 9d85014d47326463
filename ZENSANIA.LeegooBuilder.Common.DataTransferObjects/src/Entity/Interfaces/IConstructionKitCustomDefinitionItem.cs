/*
 * Describes one custom field for construction kits with the same shape as the component and
 * element definition items: data type, name, description, length, scale, property name, data group
 * and sequence number. Unlike IComponentCustomDefinitionItem, it has no link to an element
 * definition.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{
    public interface IConstructionKitCustomDefinitionItem : ICreatorModifier
    {
        System.Guid ConstructionKitCustomDefinitionID { get; set; }

        string CustomDataType { get; set; }

        string CustomFieldDescription { get; set; }

        int? CustomFieldLength { get; set; }

        string CustomFieldName { get; set; }

        int? CustomFieldScale { get; set; }

        string CustomPropertyName { get; set; }

        string DataGroup { get; set; }

        int? SequentialNumber { get; set; }
    }
}
