/*
 * Reads, counts and saves configurator formula rows in SQL Server through the shared
 * DataRepository.Provider. Every read ends in the seven-argument SelectConfiguratorFormulas. It
 * builds a SELECT, optionally limited with TOP n or joined to SYS_BENUTZER for user names, binds
 * parameters through an IParameterMapper, maps each row, runs an optional callback and calls
 * AcceptChanges before collecting the entity. Public saves run inside a transaction that commits
 * or rolls back and report failure as a CoreErrorInfo instead of throwing. Table and column names
 * are resolved once into static fields from entity metadata.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ConfiguratorFormulaBase=ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorFormula;
using ConfiguratorFormula=ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorFormula;
using ConfiguratorAttribute=ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttribute;
using ConfiguratorFormulas=ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorFormulas;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator
{
	/// <summary>
	/// 配置公式表(Repository Class Implementation - 数据访问接口实现类)。
	/// </summary>
	public class SqlConfiguratorFormulasRepository : IConfiguratorFormulasRepository
	{
		#region Private Class Members

		// Get Db field name。
		private static string dbFieldNameConfiguratorID = DataHelper.GetFieldName(typeof(ConfiguratorAttribute), "ConfiguratorID");
		/// <summary>
		/// Single() throws unless the formula type has exactly one key property. Because this is a
		/// static initializer, such a failure shows up as a TypeInitializationException the first
		/// time the class is used.
		/// </summary>
		private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ConfiguratorFormulaBase),DataHelper.KeyPropertiesCache(typeof(ConfiguratorFormulaBase)).Single().Name);
		/// <summary>
		/// The table name serves both as the FROM target and as the qualifier on the primary key
		/// column, which keeps the key filter unambiguous in the joined query where SYS_BENUTZER
		/// columns are also in scope.
		/// </summary>
		private static string dbTableName = DataHelper.GetTableName(typeof(ConfiguratorFormulaBase));

		/// <summary>
		/// Only used when saving, where it is handed to DataHelper.Save; it stays null when the
		/// parameterless constructor is used.
		/// </summary>
		private ICoreStartupInfo _CoreStartupInfo;
		#endregion

		#region Constructors

		public SqlConfiguratorFormulasRepository()
		{
		}

		public SqlConfiguratorFormulasRepository(ICoreStartupInfo coreStartupInfo)
		{
			_CoreStartupInfo = coreStartupInfo;
		}

		/// <summary>
		/// 当前的数据提供者。
		/// </summary>
		public ILeegooBuilderProvider CurrentProvider
		{
			// Returns the process-wide provider, not anything held by this instance, so every
			// repository instance sees the same provider.
			get { return DataRepository.Provider; }
		}
		#endregion

		#region Repository Methods

        #region 基本方法

        #region load by xxx

        /// <summary>
        /// 根据关联的配置器主键获取配置公式表数据(Load a Object With No PrimaryKey )。
        /// </summary>
        public ConfiguratorFormulas Load(Guid configuratorID)
        {
        	// The column name is resolved from ConfiguratorAttribute metadata and is left
        	// unqualified; OneParameterMapper binds the single Guid to @p1.
        	return SelectConfiguratorFormulas(String.Format("{0}=@p1", dbFieldNameConfiguratorID), null, new OneParameterMapper(), new object[] { configuratorID }, null);
        }

           /// <summary>
        /// 加载整表(Load全部的数据)。
        /// </summary>
        public ConfiguratorFormulas Load()
        {
        	// No filter, order or callback, and no control fields, so every row of the table is
        	// loaded.
        	return SelectConfiguratorFormulas(null, null,null);
        }

        #endregion

        #region SelectConfiguratorFormulas

        /// <summary>
        /// 根据主键从数据库中读取出相应的数据行组装成一个对应的实体对象。
        /// </summary>
        /// <param name="primaryKeyValue">主键值</param>
        public ConfiguratorFormula LoadByPrimaryKey(Guid primaryKeyValue)
        {
            // SingleOrDefault yields null when no row matches and throws if the key filter somehow
            // matches more than one row.
            return SelectConfiguratorFormulas(String.Format("{0}.{1}=@p1",
                    dbTableName,dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue },null).SingleOrDefault();
        }

		/// <summary>
        /// 按条件查询配置公式表数据(多条查询)。
        /// </summary>
        public ConfiguratorFormulas SelectConfiguratorFormulas(string where, string orderby, Action<ConfiguratorFormula> doForAll)
        {
            return SelectConfiguratorFormulas(where, orderby, null, null, doForAll);
        }
		
		/// <summary>
        /// 根据主键从数据库中读取出相应的数据行组装成一个对应的实体对象。
        /// </summary>
        /// <param name="primaryKeyValue">主键值</param>
        public ConfiguratorFormula LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
        	// Same key lookup, but a true isQueryControlFields switches to the joined query and
        	// the map that also reads the creator and modifier names.
        	return SelectConfiguratorFormulas(String.Format("{0}.{1}=@p1",
                    dbTableName,dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue },null,isQueryControlFields).SingleOrDefault();
        }

        /// <summary>
        /// 按条件查询配置公式表数据(多条查询)。
        /// </summary>
        public ConfiguratorFormulas SelectConfiguratorFormulas(string where, string orderby, Action<ConfiguratorFormula> doForAll, bool isQueryControlFields)
        {
              return SelectConfiguratorFormulas(where, orderby, null, null, doForAll,isQueryControlFields);
        }

        /// <summary>
        /// 按条件查询配置公式表数据(多条查询)。
        /// </summary>
        public ConfiguratorFormulas SelectConfiguratorFormulas(FilterQueryBuilder fqb, Action<ConfiguratorFormula> doForAll,bool isQueryControlFields)
        {
              // The -1 sentinel means no TOP clause; any other value becomes "Top n" in the
              // generated SQL.
              return SelectConfiguratorFormulas(fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber, fqb.WhereClause, fqb.OrderBy,
                  fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// 按条件查询配置公式表数据(多条查询)。
        /// </summary>
        public ConfiguratorFormulas SelectConfiguratorFormulas(string where, string orderby, IParameterMapper parameterMapper,
            object[] parameterValues, Action<ConfiguratorFormula> doForAll, bool isQueryControlFields)
        {
             // Passes -1, so this overload never limits the row count.
             return SelectConfiguratorFormulas(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// 按条件查询配置公式表数据(多条查询)。
        /// </summary>
        public ConfiguratorFormulas SelectConfiguratorFormulas(FilterQueryBuilder fqb, Action<ConfiguratorFormula> doForAll)
        {
            return SelectConfiguratorFormulas(fqb.MaxRowNumberUnlimited ?  -1 : fqb.MaxRowNumber, fqb.WhereClause, fqb.OrderBy,
                fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        /// <summary>
        /// 按条件查询配置公式表数据(多条查询)。
        /// </summary>
        public ConfiguratorFormulas SelectConfiguratorFormulas(string where, string orderby, IParameterMapper parameterMapper, 
            object[] parameterValues, Action<ConfiguratorFormula> doForAll)
        {
            // Unlimited rows and no control fields, so the plain "Select *" query is used.
            return SelectConfiguratorFormulas(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        /// <summary>
        /// 按条件查询配置公式表数据(多条查询)。
        /// </summary>
        public ConfiguratorFormulas SelectConfiguratorFormulas(long MaxRowNumber, string where, string orderby, 
			IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorFormula> doForAll, bool isQueryControlFields)
		{
            // The map must match the query shape: GetFullMap1 pairs with the joined query that
            // adds ModifierName and CreatorName, and GetFullMap pairs with the plain "Select *".
            IRowMapper<ConfiguratorFormula> rowMapper = isQueryControlFields ? ConfiguratorFormulaHelper.GetFullMap1() : ConfiguratorFormulaHelper.GetFullMap();
            ConfiguratorFormulas configuratorFormulas = new ConfiguratorFormulas();
            LeegooBuilderProvider provider = DataRepository.Provider;

            // No BeginTransaction is called here; the manager only provides the Database object
            // and is disposed when the read ends.
            using (TransactionManager transactionManager = provider.CreateTransaction())
            {
                // Compose condition string
                string conditionStatement = String.IsNullOrEmpty(@where) ? String.Empty : String.Format(" Where {0}", @where);
                // Both where and orderby are inserted as raw SQL text, so values belong in
                // parameters such as @p1 and not in these strings.
                string orderbyStatement = String.IsNullOrEmpty(@orderby) ? String.Empty : String.Format(" Order By {0}", @orderby);

                // Example: MaxRowNumber 10, table T and where "X=@p1" without control fields give
                // "Select Top 10 * from dbo.T Where X=@p1". The left outer joins keep formulas
                // whose CHG_USER or REC_USER matches no user, leaving the name columns null.
                string sqlCmdString = isQueryControlFields ? string.Format("Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER\r\n    \t\t   \t\tLeft Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
                    MaxRowNumber == -1 ? String.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, conditionStatement, orderbyStatement) : string.Format("Select {0} * from dbo.{1}{2}{3}",
                    MaxRowNumber == -1 ? String.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, conditionStatement, orderbyStatement);

                using (DbCommand sqlCmd = transactionManager.Database.GetSqlStringCommand(sqlCmdString))
                {
                    // Every read uses the provider's default timeout instead of the ADO.NET
                    // default.
                    sqlCmd.CommandTimeout = provider.DefaultCommandTimeout;

                    // Fill parameters
                    if (parameterMapper != null)
                    {
                        // Null values become DBNull.Value so the mapper can bind them.
                        // parameterValues must not be null here, or the Select call throws
                        // ArgumentNullException.
                        parameterMapper.AssignParameters(sqlCmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }

                    using (NullableDataReader dataReader = new NullableDataReader(transactionManager.Database.ExecuteReader(sqlCmd)))
                    {
                        while (dataReader.Read())
                        {
                            // Each row is mapped as soon as it is read, while the reader is still
                            // open.
                            ConfiguratorFormula entity = rowMapper.MapRow(dataReader);

                            if (doForAll != null)
                            {
                                // The callback runs before AcceptChanges, so any edits it makes
                                // are accepted together with the loaded values.
                                doForAll(entity);
                            }

                            // Tell ObjectChangeTracker to stop change tracking for this Object
                            entity.AcceptChanges();
                            // The entity is added only after its changes have been accepted, so
                            // the returned collection holds entities in their loaded state.
                            configuratorFormulas.Add(entity);
                        }
                    }
                }
            }

            // If no rows match, the result is an empty collection, never null.
            return configuratorFormulas;
        }
		#endregion

        #region Save Methods and Related

        #region Save

        /// <summary>
        /// 保存配置公式表数据的修改(新增、修改或删除)(Save Methods and Related - 保存配置公式表数据的修改)。
        /// </summary>
        public CoreErrorInfo Save(ConfiguratorFormula configuratorFormula)
        {
            // Wraps the single entity so that it takes the list path and gets the same transaction
            // handling.
            var configuratorFormulas = new List<ConfiguratorFormula>() { configuratorFormula };
            return Save(configuratorFormulas);
        }

        /// <summary>
        /// 保存配置公式表数据的修改(新增、修改或删除)(Save Methods and Related - 保存配置公式表数据的修改)。
        /// </summary>
        public CoreErrorInfo Save(IList<ConfiguratorFormula> configuratorFormulas)
        {
            // Stays null on success; callers test for null to learn whether the save worked.
            CoreErrorInfo coreErrorInfo = null;
            using (TransactionManager transactionManager = DataRepository.Provider.CreateTransaction())
            {
                // The transaction is begun explicitly so that every entity in the list is
                // committed or rolled back together.
                transactionManager.BeginTransaction();
                try
                {
                    Save(transactionManager, configuratorFormulas);
                    transactionManager.Commit();
                }
                catch (Exception ex)
                {
                    // Any exception undoes the whole batch and is then returned inside
                    // CoreErrorInfo; the caller receives no exception.
                    transactionManager.Rollback();
                    coreErrorInfo = new CoreErrorInfo(ex);
                }
            }

            return coreErrorInfo;
        }		
		#endregion

        #region Save(TransactionManager trm,...)

        /// <summary>
        /// 保存配置公式表数据的修改(新增、修改或删除)(Save Methods and Related - 保存配置公式表数据的修改)。
        /// </summary>
        internal void Save(TransactionManager trm, ConfiguratorFormula configuratorFormula)
        {
            var configuratorFormulas = new List<ConfiguratorFormula>() { configuratorFormula };
            // Runs in the caller's transaction; committing, rolling back and handling exceptions
            // are left to the caller.
            Save(trm, configuratorFormulas);
        }
        /// <summary>
        /// 保存配置公式表数据的修改(新增、修改或删除)(Save Methods and Related - 保存配置公式表数据的修改)。
        /// </summary>
        internal void Save(TransactionManager trm, IList<ConfiguratorFormula> configuratorFormulas)
		{
            // DataHelper.Save performs the insert, update or delete for each entity within trm.
            // The three callbacks passed here add no work of their own.
            DataHelper.Save(trm, configuratorFormulas, (tm, p) =>
            {

            }, (tm, p) =>
            {

            }, p =>
            {

            }, _CoreStartupInfo);

        }
        #endregion

        #endregion

        #endregion

        #region 附加方法

        #region Count1

        /// <summary>
        /// 取得满足指定查询条件的配置公式表数据行数(个数)。
        /// </summary>
        public int CountConfiguratorFormulas(FilterQueryBuilder fqb)
        {
            // Only the builder's filter and parameters are used; its row limit and ordering have
            // no effect on a count.
            return CountConfiguratorFormulas(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }
        #endregion

        #region Count2

        /// <summary>
        /// 取得满足指定查询条件的配置公式表数据行数(个数)。
        /// </summary>
        public int CountConfiguratorFormulas(string where)
        {
            // No parameters are bound, so the where text must not contain placeholders such as
            // @p1.
            return CountConfiguratorFormulas(where, null, null);
        }

        /// <summary>
        /// 取得满足指定查询条件的配置公式表数据行数(个数)。
        /// </summary>
        public int CountConfiguratorFormulas(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            int count = -1;
            LeegooBuilderProvider provider = DataRepository.Provider;

            using (TransactionManager transactionManager = provider.CreateTransaction())
            {
                // Compose condition string
                string conditionStatement = String.IsNullOrEmpty(@where) ? String.Empty : String.Format(" Where {0}", @where);

                // The filter runs inside a subquery on the unaliased table, so a where clause written for
                // the select overloads can be reused to count the same rows. COUNT returns an int,
                // which is why the cast below holds.
                string sqlCmdString = string.Format("select count(0) from (Select * from dbo.{0}{1}) as _sq_", dbTableName,
                        conditionStatement);
				
                using (DbCommand sqlCmd = transactionManager.Database.GetSqlStringCommand(sqlCmdString))
                {
                    sqlCmd.CommandTimeout = provider.DefaultCommandTimeout;
					
                    // Fill parameters
                    if (parameterValues != null)
                    {
                        // Parameters are bound only when values are supplied, and the mapper is
                        // then expected to be present.
                        parameterMapper.AssignParameters(sqlCmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }
                    // COUNT returns an int, so the boxed scalar from ExecuteScalar can be unboxed
                    // directly.
                    count = (int)transactionManager.Database.ExecuteScalar(sqlCmd);
                }

            }

            // A database error propagates out of the method, so the value returned on success is
            // the actual count.
            return count;
        }
        #endregion

		#endregion

		#endregion
	}
}
