using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Templates;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    /// <summary>
    /// Contract for the template inventory. Each operation has a synchronous and an async form with
    /// identical args, and failures are carried in the Result rather than thrown.
    /// </summary>
    public interface ITemplateInventoryService
    {
        /// <summary>
        /// Get all inventory templates.
        /// </summary>
        Result<List<TemplateInfo>> GetInventoryItems();

        /// <summary>
        /// Get all inventory templates.
        /// </summary>
        Task<Result<List<TemplateInfo>>> GetInventoryItemsAsync();

        /// <summary>
        /// Gets the uncompressed data of an inventory template. If the compressed data is null, returns null.
        /// </summary>
        Result<byte[]> GetInventoryItemData(GetInventoryItemDataArgs args);

        /// <summary>
        /// Gets the uncompressed data of an inventory template. If the compressed data is null, returns null.
        /// </summary>
        Task<Result<byte[]>> GetInventoryItemDataAsync(GetInventoryItemDataArgs args);

        /// <summary>
        /// Gets all inventory templates in the given category.
        /// </summary>
        Result<List<TemplateInfo>> GetInventoryItemsByCategory(GetInventoryItemsByCategoryArgs args);

        /// <summary>
        /// Gets all inventory templates in the given category.
        /// </summary>
        Task<Result<List<TemplateInfo>>> GetInventoryItemsByCategoryAsync(GetInventoryItemsByCategoryArgs args);

        /// <summary>
        /// Returns all inventory template ids which have the given hashcode
        /// </summary>
        Result<List<Guid>> GetInventoryItemIdsWithHashCode(GetInventoryItemIdsWithHashCodeArgs args);

        /// <summary>
        /// Returns all inventory template ids which have the given hashcode
        /// </summary>
        Task<Result<List<Guid>>> GetInventoryItemIdsWithHashCodeAsync(GetInventoryItemIdsWithHashCodeArgs args);

        /// <summary>
        /// Adds the given template to the inventory and returns the stored data.
        /// </summary>
        Result<TemplateInfo> ImportInventoryItem(ImportInventoryItemArgs args);

        /// <summary>
        /// Adds the given template to the inventory and returns the stored data.
        /// </summary>
        Task<Result<TemplateInfo>> ImportInventoryItemAsync(ImportInventoryItemArgs args);

        /// <summary>
        /// Deletes the given template from the inventory.
        /// </summary>
        Result DeleteInventoryItem(DeleteInventoryItemArgs args);

        /// <summary>
        /// Deletes the given template from the inventory.
        /// </summary>
        Task<Result> DeleteInventoryItemAsync(DeleteInventoryItemArgs args);

        /// <summary>
        /// Sets the description of the given inventorytemplate to the new value.
        /// If the id is not found in the inventory or there was an error, the result holds the error.
        /// </summary>
        Result SetInventoryItemDescription(SetInventoryItemDescriptionArgs args);

        /// <summary>
        /// Sets the description of the given inventorytemplate to the new value.
        /// If the id is not found in the inventory or there was an error, the result holds the error.
        /// </summary>
        Task<Result> SetInventoryItemDescriptionAsync(SetInventoryItemDescriptionArgs args);

        /// <summary>
        /// Sets the category of the template, null will remove the category
        /// </summary>
        Result SetInventoryItemCategory(SetInventoryItemCategoryArgs args);

        /// <summary>
        /// Sets the category of the template, null will remove the category
        /// </summary>
        Task<Result> SetInventoryItemCategoryAsync(SetInventoryItemCategoryArgs args);

        /// <summary>
        /// Sets the category for more templates, null will remove the category
        /// </summary>
        Result SetInventoryItemsCategory(SetInventoryItemsCategoryArgs args);

        /// <summary>
        /// Sets the category for more templates, null will remove the category
        /// </summary>
        Task<Result> SetInventoryItemsCategoryAsync(SetInventoryItemsCategoryArgs args);

        /// <summary>
        /// Ensures the configurator template category tree exists
        /// </summary>
        Result EnsureConfiguratorTemplateCategoryTree();

        /// <summary>
        /// Ensures the configurator template category tree exists
        /// </summary>
        Task<Result> EnsureConfiguratorTemplateCategoryTreeAsync();
    }
}
