/*
 * Describes an element record: catalogue and material identity, classification codes, procurement,
 * delivery, pricing and display flags. It has optional Guid links to a master element, master
 * structure, parent element, service element, script, product group and a locking user. Navigation
 * references point to the creating and modifying users and to a company. Its flags are nullable
 * ints rather than bools.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{
    public interface IElement : ICreatorModifier
    {
        int? BusinessField { get; set; }

        string CatalogueID { get; set; }

        System.Guid? ConfiguratorVersionID { get; set; }

        int? ConstructionType { get; set; }

        int? CostGroup { get; set; }

        System.Guid? DeliverID { get; set; }

        double? DeliveryTime { get; set; }

        int? Department { get; set; }

        int? DifferingQuantitySource { get; set; }

        string DrawingNumber { get; set; }

        int? ElementGroup { get; set; }

        string ElementID { get; set; }

        string ElementType { get; set; }

        string Flags { get; set; }

        string GroupCharacteristics { get; set; }

        System.Guid? InternalClassificationID { get; set; }

        /// <summary>
        /// InternalElementID is the required Guid key. ParentInternalElementID and
        /// ServiceInternalElementID are optional Guid links, while ReferenceTextInternalElementID
        /// is a string rather than a Guid.
        /// </summary>
        System.Guid InternalElementID { get; set; }

        int? IsEntryPoint { get; set; }

        int? IsExternalSupply { get; set; }

        int? IsFixed { get; set; }

        int? IsFreeItem { get; set; }

        int? IsHiddenInNavigator { get; set; }

        int? IsLongLeadItem { get; set; }

        /// <summary>
        /// IsPriced is a read-only bool next to the settable nullable int IsPricedItem. Through
        /// this interface callers can read IsPriced but can only change IsPricedItem.
        /// </summary>
        bool IsPriced { get; }

        int? IsPricedItem { get; set; }

        int? IsServiceElement { get; set; }

        int? IsSumItem { get; set; }

        string LFDNR { get; set; }

        int? LoadAlwaysInEntryPointDialog { get; set; }

        /// <summary>
        /// LockedByUserID is a nullable Guid; null means no user Guid is recorded in it.
        /// </summary>
        System.Guid? LockedByUserID { get; set; }

        System.Guid? MasterElementID { get; set; }

        System.Guid? MasterStructureID { get; set; }
        
        string MaterialNumber { get; set; }

        int? OutputLevel { get; set; }

        System.Guid? ParentInternalElementID { get; set; }

        int? PriceFamily { get; set; }

        System.Guid? ProductGroupID { get; set; }

        int? ProductPriceGroup { get; set; }

        string ReferenceTextInternalElementID { get; set; }

        System.Guid? ScriptID { get; set; }

        System.Guid? ServiceInternalElementID { get; set; }

        int? StructureTypeOfElement { get; set; }

        int? TechnicalArea { get; set; }

        string TechnicalData { get; set; }

        int? TypeOfProcurement { get; set; }

        int? Unit { get; set; }

        double? WeightPerPiece { get; set; }

        /// <summary>
        /// Creator and Modifier are declared here as ILBUser even though IElement also derives from
        /// ICreatorModifier.
        /// </summary>
        ILBUser Creator { get; set; }

        ILBUser Modifier { get; set; }

        /// <summary>
        /// Company references an ICompanyItem, and ICompanyItem in turn exposes an Elements list of
        /// IElement, so the two types reference each other.
        /// </summary>
        ICompanyItem Company { get; set; }
    }
}
