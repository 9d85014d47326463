/*
 * Holds one material-data line: a material identifier as text, a description, a remark, a nullable
 * double quantity and a sequence number. ComponentMaterialDataID is its required key, and
 * ComponentID is an optional link to the component.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{
    public interface IConfigMaterialDataItem : ICreatorModifier
    {

        System.Guid? ComponentID { get; set; }

        System.Guid ComponentMaterialDataID { get; set; }

        string Description { get; set; }

        string MaterialDataID { get; set; }

        double? Quantity { get; set; }

        string Remark { get; set; }

        int? SequentialNumber { get; set; }
    }
}
