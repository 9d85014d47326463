/*
 * Stores one variable field as free text in VarFieldData, with its kind as the nullable int
 * VarFieldTypeInt. ComponentVarfieldID is the required key and ComponentID the optional owner.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{
    public interface IComponentVarField : ICreatorModifier
    {

        System.Guid? ComponentID { get; set; }

        System.Guid ComponentVarfieldID { get; set; }

        string VarFieldData { get; set; }

        int? VarFieldTypeInt { get; set; }
    }
}
