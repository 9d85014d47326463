/*
 * Declares a WCF service contract for a tree of categories: it creates a category with one name
 * per culture under an optional parent, reads the whole tree for one CategoryType, looks up one
 * category or the ids below it, and removes one.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.ServiceModel;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    [ServiceContract]
    public interface ICategoryService
    {
        [OperationContract]
        Guid NewCategory(Dictionary<CultureInfo, string> dictionary, Guid? parent, CategoryType type);

        [OperationContract]
        TreeStructure<Category> GetAllCategories(CategoryType type);

        [OperationContract]
        void RemoveCategory(Guid categoryId, bool removeChildren);

        [OperationContract]
        Category GetCategoryById(Guid? id);

        [OperationContract]
        List<Guid> GetSubCategories(Guid categoryId);

    }
}
