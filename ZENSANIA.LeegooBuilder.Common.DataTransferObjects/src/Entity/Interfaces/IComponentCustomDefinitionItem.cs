/*
 * Describes one custom field defined for components: its data type, name, description, length and
 * scale, a custom property name, data group and sequence number. ElementCustomDefinitionID
 * optionally links it to the key of an IElementCustomDefinitionItem.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{
    public interface IComponentCustomDefinitionItem : ICreatorModifier
    {
        System.Guid ComponentCustomDefinitionID { get; set; }

        string CustomDataType { get; set; }

        string CustomFieldDescription { get; set; }

        int? CustomFieldLength { get; set; }

        string CustomFieldName { get; set; }

        int? CustomFieldScale { get; set; }

        string CustomPropertyName { get; set; }

        string DataGroup { get; set; }

        System.Guid? ElementCustomDefinitionID { get; set; }

        int? SequentialNumber { get; set; }
    }
}
