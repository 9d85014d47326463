/*
 * Describes one item inside a master structure: its own required MasterStructureItemID, plus the
 * optional MasterStructureID and ParentItemID that place it in the tree. It also holds the element
 * it refers to, a quantity, a rule text, a status and several nullable int flags.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{
    public interface IConstructionKitItem : ICreatorModifier
    {
        /// <summary>
        /// AlternativeItemID is a separate nullable Guid from ParentItemID, so an item can name an
        /// alternative without changing its place in the tree.
        /// </summary>
        System.Guid? AlternativeItemID { get; set; }

        string CatalogueID { get; set; }

        /// <summary>
        /// DateValidFrom and DateValidTo are both nullable, so either end of the validity range may
        /// be left open.
        /// </summary>
        DateTime? DateValidFrom { get; set; }

        DateTime? DateValidTo { get; set; }

        int? DifferingQuantitySource { get; set; }

        int? HasSourcing { get; set; }

        System.Guid? InternalElementID { get; set; }

        int? IsAlwaysSelected { get; set; }

        string LFDNR { get; set; }

        System.Guid? MasterStructureID { get; set; }

        System.Guid MasterStructureItemID { get; set; }

        int? MustBeConfirmed { get; set; }

        int? NoCoherence { get; set; }

        System.Guid? ParentItemID { get; set; }

        double? Quantity { get; set; }

        int? Relevance { get; set; }

        string RuleText { get; set; }

        int? SequentialNumber { get; set; }

        string Status { get; set; }
    }
}
