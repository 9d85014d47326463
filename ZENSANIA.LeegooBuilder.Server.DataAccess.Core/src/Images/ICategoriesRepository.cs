/*
 * Declares the repository contract for categories. Load takes no argument and LoadCategories takes
 * a Guid, and both return a Categories container. A single Category is loaded by its key and saved
 * alone or as a container, each save returning a CoreErrorInfo.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Data.SqlClient;
using System.Resources;

// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Utils;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images
{
    #region ICategoriesRepository
    /// <summary>
    /// Interface defines the access methods to the WKCATEGORIES database table.
    /// </summary>
    public interface ICategoriesRepository : IBaseRepository
    {
Categories LoadCategories(global::System.Guid primaryKey);
Categories Load();
Category LoadByPrimaryKey(global::System.Guid primaryKey);
Category LoadByPrimaryKey(global::System.Guid primaryKey, bool isQueryControlFields);
CoreErrorInfo Save(Category category);
CoreErrorInfo Save(Categories categories);
    }
    #endregion
}
