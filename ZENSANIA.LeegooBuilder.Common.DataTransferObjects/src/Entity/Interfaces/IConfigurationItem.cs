/*
 * Describes one item of a configuration: the component it stands for and its place in the item
 * tree. It also holds catalogue and element identity, quantities, weights, costs, currencies,
 * delivery and incoterm codes, stored calculation results and many flags. Nearly every value is
 * nullable, so callers cannot assume a field was filled. ComponentID is the one Guid that cannot
 * be null.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{
    public interface IConfigurationItem : ICreatorModifier
    {

        string Aoselect { get; set; }

        /// <summary>
        /// AoSelectValueSource is an int, while BoolsValueSource and ValueSources are strings, so
        /// value sources are held in two different forms.
        /// </summary>
        int? AoSelectValueSource { get; set; }

        string BoolsValueSource { get; set; }

        string BU01 { get; set; }

        string BU02 { get; set; }

        double? CalculationFactor { get; set; }

        string CalculationResults { get; set; }

        string CalculationTextResults { get; set; }

        string CatalogueID { get; set; }

        System.Guid ComponentID { get; set; }

        System.Guid? ConfiguratorVersionID { get; set; }

        int? ConstructionType { get; set; }

        int? CostGroup { get; set; }

        double? CostPerPiece { get; set; }

        string CurBuy { get; set; }

        string CurSel { get; set; }

        int? Deliver1 { get; set; }

        int? Deliver2 { get; set; }

        int? DeliverTyp1 { get; set; }

        int? DeliverTyp2 { get; set; }

        double? DeliveryTime { get; set; }

        int? Department { get; set; }

        double? DifferingQuantity { get; set; }

        /// <summary>
        /// DifferingQuantity has its own source code and reference Guid and is stored separately
        /// from Quantity and QuantityTotal.
        /// </summary>
        System.Guid? DifferingQuantityReferenceID { get; set; }

        int? DifferingQuantitySource { get; set; }

        int? ElementGroup { get; set; }

        string ElementID { get; set; }

        string Flags { get; set; }

        string GroupCharacteristics { get; set; }

        int? HasMaterialData { get; set; }

        int? HasSpecializedDescription { get; set; }

        int? IncoCountry { get; set; }

        int? Incoterm { get; set; }

        int? IncotermDestination { get; set; }

        int? IncotermDestinationLocation { get; set; }

        int? IncotermSourceLocation { get; set; }

        /// <summary>
        /// InternalElementID is a nullable Guid while ElementID is a string, so the two identifiers
        /// are held in different forms and set separately.
        /// </summary>
        System.Guid? InternalElementID { get; set; }
        System.Guid? InternalProposalID { get; set; }

        int? IsExternalSupplyItem { get; set; }

        int? IsLongLeadItem { get; set; }

        int? IsPricingItem { get; set; }

        int? IsProtectedFromDeletion { get; set; }

        int? IsValid { get; set; }

        string ItemNumber { get; set; }

        string LFDNR { get; set; }

        System.Guid? MasterStructureItemID { get; set; }

        string MaterialNumber { get; set; }

        int? Origin { get; set; }

        int? OutputLevel { get; set; }

        /// <summary>
        /// ParentID places the item under another item; a null value leaves it without a parent
        /// link in this contract.
        /// </summary>
        System.Guid? ParentID { get; set; }

        int? Posi { get; set; }

        string Posno { get; set; }

        string PriceInfo { get; set; }

        int? PricePeriod { get; set; }

        int? ProductPriceGroup { get; set; }

        /// <summary>
        /// Quantity and QuantityTotal are separate nullable doubles. A stored total is not
        /// recomputed by this contract when Quantity changes.
        /// </summary>
        double? Quantity { get; set; }

        double? QuantityTotal { get; set; }

        System.Guid? ReferenceID { get; set; }
        /// <summary>
        /// Switches uses the ConfigurationItemSwitch type from the Enums namespace instead of the
        /// int codes used by the other flags on this item.
        /// </summary>
        ConfigurationItemSwitch Switches { get; set; }

        int? TechnicalArea { get; set; }

        string TechnicalData { get; set; }

        /// <summary>
        /// TotalWeight, TotalWeightPerPiece and WeightPerPiece are three separately stored nullable
        /// doubles; none of them is derived from another here.
        /// </summary>
        double? TotalWeight { get; set; }

        double? TotalWeightPerPiece { get; set; }

        int? TypeOfProcurement { get; set; }

        int? Unit { get; set; }

        string ValueSources { get; set; }

        double? WeightPerPiece { get; set; }
    }
}
