/*
 * Declares the repository contract for CategoryDictionaryEntry. It loads an entry by its Guid key,
 * with or without the isQueryControlFields flag. It saves a single entry or an IList of entries,
 * and each save returns a CoreErrorInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Data.SqlClient;
using System.Resources;

// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Utils;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary
{
    #region ICategoryDictionaryRepository
    /// <summary>
    /// Interface defines the access methods to the WKCATEGORIES database table.
    /// </summary>
    public interface ICategoryDictionaryRepository : IBaseRepository
    {
CategoryDictionaryEntry LoadByPrimaryKey(global::System.Guid primaryKey);
CategoryDictionaryEntry LoadByPrimaryKey(global::System.Guid primaryKey, bool isQueryControlFields);
CoreErrorInfo Save(CategoryDictionaryEntry categoryDictionaryEntry);
CoreErrorInfo Save(IList<CategoryDictionaryEntry> categoryDictionaryEntry);
    }
    #endregion
}
