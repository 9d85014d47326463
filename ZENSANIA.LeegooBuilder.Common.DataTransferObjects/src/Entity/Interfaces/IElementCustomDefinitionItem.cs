/*
 * Describes one custom field for elements: data type, name, description, length and scale, a
 * property name, a data group and a sequence number. It is keyed by ElementCustomDefinitionID,
 * which IComponentCustomDefinitionItem can reference through its own nullable field.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{
    public interface IElementCustomDefinitionItem : ICreatorModifier
    {
        string CustomDataType { get; set; }

        string CustomFieldDescription { get; set; }

        int? CustomFieldLength { get; set; }

        string CustomFieldName { get; set; }

        int? CustomFieldScale { get; set; }

        string CustomPropertyName { get; set; }

        string DataGroup { get; set; }

        System.Guid ElementCustomDefinitionID { get; set; }

        int? SequentialNumber { get; set; }
    }
}
