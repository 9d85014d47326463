/*
 * Holds one language-specific description, keyed by the required ComponentDescriptionID.
 * ComponentID is nullable, so an entry is not forced to point at a component. LFDNR is kept as a
 * string.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{
    public interface IComponentDictionaryEntry : ICreatorModifier
    {
        System.Guid ComponentDescriptionID { get; set; }

        System.Guid? ComponentID { get; set; }

        string Description { get; set; }

        string Language { get; set; }
        
        string LFDNR { get; set; }
    }
}
