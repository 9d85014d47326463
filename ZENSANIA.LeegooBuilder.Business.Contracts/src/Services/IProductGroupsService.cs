/*
 * Declares the product groups contract: read groups per language or in extended form, save one
 * extended item, and create a new item.
 */
using ProductGroups = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups;
using ZENSANIA.DataTransfer.DTO.Common;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    public interface IProductGroupsService
    {
        [System.Obsolete("This method don't use anymore")]
        ProductGroups.BusinessFields LoadAsBusinessFields(string language);

        ProductGroups.ProductGroups GetProductGroups(string language);

        ProductGroups.ExtendedProductGroups LoadExtendedProductGroups();

        ProductGroups.SaveExtendedProductGroupResponse SaveProductGroup(ProductGroups.ExtendedProductGroupItem item);

        /// <summary>
        /// The new item comes back through the out parameter, while the returned OperationResult
        /// carries the outcome.
        /// </summary>
        OperationResult NewProductGroup(out ProductGroups.ExtendedProductGroupItem extendedProductGroupItem);
    }
}
