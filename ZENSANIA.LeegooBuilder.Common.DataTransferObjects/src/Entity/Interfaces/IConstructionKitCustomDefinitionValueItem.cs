/*
 * Holds one construction kit's value for a custom field as a string. It ties together the
 * definition, the construction kit and its own key, all three as required Guids.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{
    public interface IConstructionKitCustomDefinitionValueItem : ICreatorModifier
    {
        System.Guid ConstructionKitCustomDefinitionID { get; set; }

        System.Guid ConstructionKitCustomValuesItemID { get; set; }

        System.Guid ConstructionKitID { get; set; }

        string StringValue { get; set; }
    }
}
