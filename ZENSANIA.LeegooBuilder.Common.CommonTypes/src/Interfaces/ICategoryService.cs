using System.Globalization;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

/// <summary>
/// Category service
/// </summary>
public interface ICategoryService
{
    /// <summary>
    /// Load categories async
    /// </summary>
    /// <param name="args">parameter</param>
    /// <returns>Result</returns>
    Task<ZENSANIA.DataTransfer.DTO.Common.Result<List<Category>>> LoadCategoriesAsync(
        LoadCategoriesArgs args);

    /// <summary>
    /// Load categories
    /// </summary>
    /// <param name="args">parameter</param>
    /// <returns>Result</returns>
    ZENSANIA.DataTransfer.DTO.Common.Result<List<Category>> LoadCategories(LoadCategoriesArgs args);
    
    /// <summary>
    /// New category
    /// </summary>
    /// <param name="dictionary">The dictionary containing names for the new category mapped to their cultures.</param>
    /// <param name="parent">Id of the parent category.</param>
    /// <param name="type">Category type.</param>
    Guid NewCategory(
        Dictionary<CultureInfo, string> dictionary,
        Guid? parent,
        CategoryType type
        );

    /// <summary>
    /// Remove category
    /// </summary>
    /// <param name="categoryId">Id category</param>
    /// <param name="removeChildren">Flag remove children</param>
    void RemoveCategory(Guid categoryId, bool removeChildren);

    /// <summary>
    /// Gets a category by id.
    /// </summary>
    /// <param name="id">Id of the category.</param>
    /// <returns>Category.</returns>
    Category GetCategoryById(Guid? id);

    /// <summary>
    /// Gets the id of the category and all child category.
    /// </summary>
    /// <param name="categoryId">Category Id.</param>
    /// <returns>List with category ids.</returns>
    List<Guid> GetSubCategories(Guid categoryId);

    /// <summary>
    /// Saves the supplied category parameter.
    /// </summary>
    /// <param name="category">Category.</param>
    Result SaveCategory(Category category);
}
