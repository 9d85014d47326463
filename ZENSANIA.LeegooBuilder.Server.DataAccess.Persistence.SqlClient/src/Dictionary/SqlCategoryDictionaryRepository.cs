/*
 * Reads, counts and saves category dictionary entries using SQL text built at run time. The table
 * name and key column come from DataHelper metadata on CategoryDictionaryEntry and are computed
 * once in static fields. Every select overload funnels into the seven-parameter
 * SelectCategoryDictionary, where -1 means no row limit. That method builds the query, binds
 * parameters, maps each row, runs an optional callback, calls AcceptChanges and collects the
 * entity. The public list Save owns a transaction and returns a CoreErrorInfo on failure or null
 * on success, and the count methods wrap the filtered select in a count subquery.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary
{
    public class SqlCategoryDictionaryRepository : ICategoryDictionaryRepository
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public SqlCategoryDictionaryRepository()
        {
        }

        /// <summary>
        /// Single requires CategoryDictionaryEntry to have exactly one key property; with none or
        /// several, the static initializer throws and the class cannot be used at all.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(CategoryDictionaryEntry),
            DataHelper.KeyPropertiesCache(typeof(CategoryDictionaryEntry)).Single().Name);

        /// <summary>
        /// Resolved once per process and reused in every query string below.
        /// </summary>
        private static string dbTableName = DataHelper.GetTableName(typeof(CategoryDictionaryEntry));

        #region ICategoryDictionaryRepository 成员

        /// <summary>
        /// 当前数据库访问提供者
        /// 提供比较典型的以元数据样式编写的数据库访问框架的实现，特别是针对数据库元相关的操作
        /// </summary>
        public ILeegooBuilderProvider CurrentProvider { get { return DataRepository.Provider; } }

        /// <summary>        
        /// 按照索引查找.
        /// </summary>
        /// <param name="primaryKeyValue">The _guid.</param>
        /// <returns></returns>
        public CategoryDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue)
        {
            // The key column is qualified with the table name, and @p1 is filled by
            // PrimaryKeyParameterMapper from the one-element value array. SingleOrDefault returns
            // null when no row matches and throws if more than one does.
            return this.SelectCategoryDictionary(
                String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null,
                new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null)
                .SingleOrDefault();
        }

        /// <summary>
        /// Passes no parameter mapper or values, so the where text must be complete SQL with no
        /// placeholders; control fields are not queried.
        /// </summary>
        public CategoryDictionary SelectCategoryDictionary(string where, string orderby, Action<CategoryDictionaryEntry> doForAll)
        {
            return this.SelectCategoryDictionary(where, orderby, null, null, doForAll);
        }

        /// <summary>
        /// 按照索引查找.
        /// </summary>
        /// <param name="primaryKeyValue">The _guid.</param>
        /// <param name="isQueryControlFields">Whether query control fields.</param>
        /// <returns></returns>
        public CategoryDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            // Same lookup as the other LoadByPrimaryKey, but when isQueryControlFields is true the
            // entry also gets creator and modifier names from the joined user table.
            return this.SelectCategoryDictionary(
                String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null,
                new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields)
                .SingleOrDefault();
        }

        public CategoryDictionary SelectCategoryDictionary(string where, string orderby, Action<CategoryDictionaryEntry> doForAll, bool isQueryControlFields)
        {
            // Like the three-argument overload, this passes no parameters, so the where text must
            // carry no placeholders.
            return this.SelectCategoryDictionary(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        public CategoryDictionary SelectCategoryDictionary(FilterQueryBuilder fqb, Action<CategoryDictionaryEntry> doForAll, bool isQueryControlFields)
        {
            // An unlimited builder becomes -1, which the final overload treats as no TOP clause;
            // otherwise, for example, MaxRowNumber 50 produces "Select Top 50 …".
            var maxcount = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return this.SelectCategoryDictionary(maxcount, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }
        /// <summary>
        /// Selects the CategoryDictionary.
        /// </summary>
        /// <param name="where">The where.</param>
        /// <param name="orderby">The orderby.</param>
        /// <param name="parameterMapper">The parameter mapper.</param>
        /// <param name="parameterValues">The parameter values.</param>
        /// <param name="doForAll">The do for all.</param>
        /// <returns></returns>
        public CategoryDictionary SelectCategoryDictionary(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<CategoryDictionaryEntry> doForAll, bool isQueryControlFields)
        {
            // -1 asks for all matching rows.
            return SelectCategoryDictionary(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public CategoryDictionary SelectCategoryDictionary(FilterQueryBuilder fqb, Action<CategoryDictionaryEntry> doForAll)
        {
            var maxcount = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            // Same mapping from the builder as the overload above, but always without the joined
            // name columns.
            return this.SelectCategoryDictionary(maxcount, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }
        /// <summary>
        /// Selects the CategoryDictionary.
        /// </summary>
        /// <param name="where">The where.</param>
        /// <param name="orderby">The orderby.</param>
        /// <param name="parameterMapper">The parameter mapper.</param>
        /// <param name="parameterValues">The parameter values.</param>
        /// <param name="doForAll">The do for all.</param>
        /// <returns></returns>
        public CategoryDictionary SelectCategoryDictionary(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<CategoryDictionaryEntry> doForAll)
        {
            // -1 asks for all rows, and false leaves out the joined user names.
            return SelectCategoryDictionary(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        /// <summary>
        /// Selects the CategoryDictionary.
        /// </summary>
        /// <param name="MaxRowNumber">The max row number.</param>
        /// <param name="where">The where.</param>
        /// <param name="orderby">The orderby.</param>
        /// <param name="parameterMapper">The parameter mapper.</param>
        /// <param name="parameterValues">The parameter values.</param>
        /// <param name="doForAll">The do for all.</param>
        /// <param name="isQueryControlFields">Whether query control fields.</param>
        /// <returns></returns>
        public CategoryDictionary SelectCategoryDictionary(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<CategoryDictionaryEntry> doForAll, bool isQueryControlFields)
        {
            // The mapper must match the query shape chosen below: GetFullMap1 binds CreatorName
            // and ModifierName, which only the joined query returns.
            var ezm = isQueryControlFields ? CategoryDictionaryEntryHelper.GetFullMap1() : CategoryDictionaryEntryHelper.GetFullMap();
            CategoryDictionary entityCollection = new CategoryDictionary();
            // The transaction manager is used here only for its Database; BeginTransaction is not
            // called in this method.
            using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
            {
                // Callers pass where and orderby without the keywords; a null or empty string
                // drops the clause entirely.
                string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                string orderBy = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
                // Example: MaxRowNumber 10, where "X=1", no order and no control fields gives
                // "Select Top 10 * from dbo.<table> Where X=1". With control fields, SYS_BENUTZER
                // is joined twice, as b on CHG_USER for ModifierName and as c on REC_USER for
                // CreatorName; left outer joins keep entries whose user ids are null or unmatched.
                string sqlQuery = isQueryControlFields ?
                                    string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber, dbTableName, whereClause, orderBy) :
                                    string.Format("Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber, dbTableName, whereClause, orderBy);
                using (DbCommand dbCommand = tm.Database.GetSqlStringCommand(sqlQuery))
                {
                    // Parameters are bound only when a mapper is given, and parameterValues must
                    // then be non-null.
                    if (parameterMapper != null)
                    {
                        // Null values are replaced with DBNull.Value so each placeholder binds a
                        // SQL NULL instead of an unset parameter.
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }

                    using (NullableDataReader nullableReader = new NullableDataReader(tm.Database.ExecuteReader(dbCommand)))
                    {
                        while (nullableReader.Read())
                        {
                            // The row is mapped through the prebuilt mapper, not through the
                            // FullMap extension methods.
                            var entity = ezm.MapRow(nullableReader);
                            if (doForAll != null)
                            {
                                // The callback runs before AcceptChanges, so any edits it makes
                                // are already in place when the entity's changes are accepted.
                                doForAll(entity);
                            }
                            entity.AcceptChanges();
                            entityCollection.Add(entity);
                        }
                    }
                }
            }
            // When no rows match, the collection is empty, never null.
            return entityCollection;
        }
        /// <summary>
        /// 保存CategoryDictionaryEntry
        /// </summary>
        /// <param name="categoryDictionaryEntry">The CategoryDictionaryEntry.</param>
        /// <returns></returns>
        public CoreErrorInfo Save(CategoryDictionaryEntry categoryDictionaryEntry)
        {
            // A single entry is wrapped in a one-element list so both public Save overloads share
            // one transaction path.
            return this.Save(new List<CategoryDictionaryEntry> { categoryDictionaryEntry });
        }

        /// <summary>
        /// 保存CategoryDictionaryEntry
        /// </summary>
        /// <param name="categoryDictionary">The CategoryDictionaryEntry object.</param>
        /// <returns></returns>
        public CoreErrorInfo Save(IList<CategoryDictionaryEntry> categoryDictionary)
        {
            CoreErrorInfo errorObject = null;
            using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
            {
                // Everything saved by the internal overload happens inside this transaction, so
                // one failing entry rolls back the whole list.
                tm.BeginTransaction();
                try
                {
                    this.Save(tm, categoryDictionary);
                    tm.Commit();
                }
                catch (Exception ex)
                {
                    // The exception is not rethrown; callers learn of a failure only through the
                    // returned CoreErrorInfo.
                    tm.Rollback();
                    errorObject = new CoreErrorInfo(ex);
                }
            }
            // Null means the commit succeeded.
            return errorObject;
        }

        /// <summary>
        /// 保存.
        /// </summary>
        /// <param name="trm">transaction manager.</param>
        /// <param name="categoryDictionaryEntry">A CategoryDictionaryEntry object.</param>
        internal void Save(TransactionManager trm, CategoryDictionaryEntry categoryDictionaryEntry)
        {
            // For callers that already own a transaction; no commit or rollback happens here.
            this.Save(trm, new List<CategoryDictionaryEntry> { categoryDictionaryEntry });
        }

        /// <summary>
        /// 保存.
        /// </summary>
        /// <param name="trm">transaction manager.</param>
        /// <param name="categoryDictionary">CategoryDictionaryEntry object collection.</param>
        internal void Save(TransactionManager trm, IList<CategoryDictionaryEntry> categoryDictionary)
        {
            // DataHelper.Save does the actual writes; the three delegates passed here have empty
            // bodies, so no extra work is done for each entry.
            DataHelper.Save(trm, categoryDictionary, delegate(TransactionManager tm, CategoryDictionaryEntry p) { }, delegate(TransactionManager tm, CategoryDictionaryEntry p) { }, (p) => { });
        }

        public int CountCategoryDictionary(FilterQueryBuilder fqb)
        {
            // Only the filter is used; the builder's row limit and ordering play no part in a
            // count.
            return this.CountCategoryDictionary(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }
        /// <summary>
        /// 计算 对象集合.
        /// select count(0) from (Select * from dbo.PR_KUNDE as _main Where 列1 = 1 And 列2 Like 'abc%' And (列2 <= 300 Or 列3 Between 19 And 93)) as _sq_
        /// </summary>        
        /// <param name="where">表达式.</param> 
        /// <returns>计算的记录个数.</returns>           
        public int CountCategoryDictionary(string @where)
        {
            // No parameters are bound, so the where text must carry no placeholders.
            return this.CountCategoryDictionary(where, null, null);
        }

        /// <summary>
        /// 计算 对象集合.
        /// select count(0) from (Select * from dbo.PR_KUNDE as _main Where 列1 = 1 And 列2 Like 'abc%' And (列2 <= 300 Or 列3 Between 19 And 93)) as _sq_
        /// </summary>        
        /// <param name="where">表达式.</param>   
        /// <param name="parameterMapper">表达式字段的参数类型对照.</param>  
        /// <param name="parameterValues">表达式字段的值.</param>    
        /// <returns>计算的记录个数.</returns>           
        public int CountCategoryDictionary(string @where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            int result = -1;
            using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
            {
                string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                // Example: where "TEXT Like @p1" gives "select count(0) from (Select * from
                // dbo.<table> as _main Where TEXT Like @p1) as _sq_". Inside the subquery the
                // table goes by the alias _main, so column references must be unqualified or use
                // _main.
                string query = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);
                using (DbCommand dbCommand = tm.Database.GetSqlStringCommand(query))
                {
                    // The test is on parameterValues, not the mapper, so a mapper must be supplied
                    // whenever values are.
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }
                    // The scalar is cast straight to int, which matches the integer that count(0)
                    // returns in SQL Server.
                    result = (int)tm.Database.ExecuteScalar(dbCommand);
                }
            }
            return result;
        }
        #endregion
    }
}
