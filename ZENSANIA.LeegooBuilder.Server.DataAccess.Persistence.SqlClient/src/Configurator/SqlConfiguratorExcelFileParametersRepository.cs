/*
 * Loads, counts and saves Excel file parameters in a SQL Server table whose name and single key
 * column are resolved once from the entity type. Every select overload funnels into one method
 * that builds SQL text from caller-supplied where and order-by fragments, an optional TOP limit
 * and an optional join to the user table. That method binds parameters through an IParameterMapper
 * and maps rows with the helper's mappers. The public saves run the internal transaction-aware
 * overloads in a fresh transaction that is committed or rolled back, and they report failures as a
 * CoreErrorInfo. Counting wraps the filtered select in a subquery.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator
{
	using global::System;
	using global::System.Collections;
	using global::System.Collections.Generic;
	using global::System.Data;
	using global::System.Data.Common;
    using global::System.Data.SqlClient;
    using global::System.Transactions;
    using TransactionManager = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.TransactionManager;
    using global::System.Linq;
    using global::System.Linq.Expressions;
    using Microsoft.Practices.EnterpriseLibrary.Data;

	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
	// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.TaxDatModelLogRel;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
	
	
    public class SqlConfiguratorExcelFileParametersRepository : IConfiguratorExcelFileParametersRepository, IBaseRepository
    {

        #region Common

        /// <summary>
        /// Returns the shared static provider rather than one held by this instance, so every
        /// repository instance reads from the same provider.
        /// </summary>
        public ILeegooBuilderProvider CurrentProvider
        {
            get { return Data.DataRepository.Provider; }
        }

        /// <summary>
        /// Computed once when the type is initialized and reused in every key lookup and every
        /// select and count statement.
        /// </summary>
        private static readonly string dbTableName = DataHelper.GetTableName(typeof(ConfiguratorExcelFileParameter));

        /// <summary>
        /// Single() throws unless the entity type declares exactly one key property, and that
        /// failure would surface as a type initialization error the first time the repository is
        /// used.
        /// </summary>
        private static readonly string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ConfiguratorExcelFileParameter),
                                                                          DataHelper.KeyPropertiesCache(
                                                                              typeof(ConfiguratorExcelFileParameter))
                                                                          .Single().Name);

        #endregion Common

        #region pm_CONFIGURATOR_EXCEL_FILE_PARAMETER_LoadByPrimaryKey

        public ConfiguratorExcelFileParameter LoadByPrimaryKey(Guid primaryKeyValue)
        {
            // Builds a clause such as "T.KeyCol=@p1" and binds the Guid through
            // PrimaryKeyParameterMapper. SingleOrDefault returns null when no row matches and
            // throws if several rows match.
            return SelectConfiguratorExcelFileParameters(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null,
                                                new PrimaryKeyParameterMapper(),
                                                new object[] { primaryKeyValue },
                                                null).SingleOrDefault();
        }
        #endregion

        #region pm_CONFIGURATOR_EXCEL_FILE_PARAMETER_Select

        public ConfiguratorExcelFileParameters SelectConfiguratorExcelFileParameters(string where, string
                                                                                                        orderby,
                                                                                     Action<ConfiguratorExcelFileParameter
                                                                                         > doForAll)
        {
            // Passes no parameter mapper or values, so the where text must not contain parameter
            // placeholders; control fields are not queried.
            return SelectConfiguratorExcelFileParameters(where, orderby, null, null, doForAll);
        }

        public ConfiguratorExcelFileParameter LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            // Same key lookup, but a true isQueryControlFields also fills the creator and modifier
            // user names through the joined query.
            return SelectConfiguratorExcelFileParameters(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null,
                                                new PrimaryKeyParameterMapper(),
                                                new object[] { primaryKeyValue },
                                                null, isQueryControlFields).SingleOrDefault();
        }

        public ConfiguratorExcelFileParameters SelectConfiguratorExcelFileParameters(string where, string
                                                                                                        orderby,
                                                                                     Action<ConfiguratorExcelFileParameter
                                                                                         > doForAll, bool isQueryControlFields)
        {
            return SelectConfiguratorExcelFileParameters(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        public ConfiguratorExcelFileParameters SelectConfiguratorExcelFileParameters(FilterQueryBuilder fqb, Action<ConfiguratorExcelFileParameter
                                                                                         > doForAll, bool isQueryControlFields)
        {
            // An unlimited filter becomes -1, the value the core select treats as "no TOP clause";
            // a MaxRowNumber of 50 instead yields "Select Top 50 ...".
            var rowMaxCount = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectConfiguratorExcelFileParameters(rowMaxCount, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        public ConfiguratorExcelFileParameters SelectConfiguratorExcelFileParameters(string where, string orderby,
                                                                                     IParameterMapper parameterMapper,
                                                                                     object[] parameterValues,
                                                                                     Action
                                                                                         <ConfiguratorExcelFileParameter>
                                                                                         doForAll, bool isQueryControlFields)
        {
            return SelectConfiguratorExcelFileParameters(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }
        
        public ConfiguratorExcelFileParameters SelectConfiguratorExcelFileParameters(FilterQueryBuilder fqb, Action
                                                                                                                <ConfiguratorExcelFileParameter
                                                                                                                > doForAll)
        {
            var rowMaxCount = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectConfiguratorExcelFileParameters(rowMaxCount, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        public ConfiguratorExcelFileParameters SelectConfiguratorExcelFileParameters(string where, string orderby,
                                                                                     IParameterMapper parameterMapper,
                                                                                     object[] parameterValues,
                                                                                     Action
                                                                                         <ConfiguratorExcelFileParameter>
                                                                                         doForAll)
        {
            return SelectConfiguratorExcelFileParameters(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        /// <summary>
        /// -1 means no limit, and any other value is emitted verbatim as "Top n", so 0 produces TOP
        /// 0 and returns no rows.
        /// </summary>
        public ConfiguratorExcelFileParameters SelectConfiguratorExcelFileParameters(long MaxRowNumber, string where, string orderby,
                                                                                     IParameterMapper parameterMapper,
                                                                                     object[] parameterValues,
                                                                                     Action
                                                                                         <ConfiguratorExcelFileParameter>
                                                                                         doForAll, bool isQueryControlFields)
        {

            // Chooses the mapper that matches the query shape, because only the joined query
            // returns the CreatorName and ModifierName columns that GetFullMap1 reads.
            var selectMsg = isQueryControlFields ? ConfiguratorExcelFileParameterHelper.GetFullMap1() : ConfiguratorExcelFileParameterHelper.GetFullMap();
            ConfiguratorExcelFileParameters returns = new ConfiguratorExcelFileParameters();
            // The where and order-by fragments are inserted as raw SQL text; only values routed
            // through the parameter mapper are bound as command parameters.
            string whereclause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}",
                                                                                            where);
            string orderbyclause = string.IsNullOrEmpty(orderby)
                                       ? string.Empty
                                       : string.Format(" Order By {0}", orderby);
            // The transaction manager is used here only to obtain its Database for building and
            // running the command; no transaction is begun.
            using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
            {
                // With control fields, the query selects all table columns plus USERNAME from
                // SYS_BENUTZER joined twice: alias b for the modifier (CHG_USER) and alias c for
                // the creator (REC_USER). Left outer joins keep rows with no matching user, and
                // their names come back null. Without control fields it is a plain select:
                // MaxRowNumber 10 and where "X=1" on table T give "Select Top 10 * from dbo.T
                // Where X=1".
                string sqlString = isQueryControlFields ? string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    	   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", (MaxRowNumber == -1 ? string.Empty : ("Top " + MaxRowNumber)), dbTableName, whereclause, orderbyclause) : string.Format("Select {0} * from dbo.{1}{2}{3}", (MaxRowNumber == -1 ? string.Empty : ("Top " + MaxRowNumber)), dbTableName, whereclause, orderbyclause);
                using (
                    DbCommand cmd =
                        tm.Database.GetSqlStringCommand(sqlString)
                    )
                {
                    // Values are bound only when a mapper is given; null entries are replaced with
                    // DBNull.Value so they bind as SQL NULL.
                    if (parameterMapper != null)
                    {
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }
                    using (var reader = new Data.NullableReader.NullableDataReader(tm.Database.ExecuteReader(cmd)))
                    {
                        while (reader.Read())
                     
                        {
                            // doForAll runs before AcceptChanges, so any edits it makes to the
                            // entity count as accepted rather than as pending changes.
                            var entity = selectMsg.MapRow(reader);
                            if (doForAll != null)
                                doForAll(entity);
                            entity.AcceptChanges();
                            returns.Add(entity);
                        }
                    }
                }
            }
            return returns;
        }
        #endregion
        
        #region pm_CONFIGURATOR_EXCEL_FILE_PARAMETER_Insert

        /// <summary>
        /// Wraps the single entity in a list so that one transactional path handles both single and
        /// batch saves.
        /// </summary>
        public CoreErrorInfo Save(ConfiguratorExcelFileParameter configuratorExcelFileParameter)
        {
            var list = new List<ConfiguratorExcelFileParameter>();
            list.Add(configuratorExcelFileParameter);
            return Save(list);
        }

        /// <summary>
        /// Returns null on success. On any exception the whole batch is rolled back and the
        /// exception is wrapped, so callers check the result instead of catching.
        /// </summary>
        public CoreErrorInfo Save(IList<ConfiguratorExcelFileParameter> configuratorExcelFileParameters)
        {
            CoreErrorInfo returns = null;
            using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
            {
                tm.BeginTransaction();
                try
                {
                    Save(tm,configuratorExcelFileParameters);
                    tm.Commit();

                }
                catch (Exception ex)
                {
                    tm.Rollback();
                    returns = new CoreErrorInfo(ex);
                }
            }
            return returns;
        }

        /// <summary>
        /// Runs inside the caller's transaction and neither commits nor rolls back, so exceptions
        /// propagate to the caller, who decides the outcome.
        /// </summary>
        internal void Save(TransactionManager trm, ConfiguratorExcelFileParameter configuratorExcelFileParameter)
        {
            var list = new List<ConfiguratorExcelFileParameter>();
            list.Add(configuratorExcelFileParameter);
            Save(trm, list);
        }

        internal void Save(TransactionManager trm, IList<ConfiguratorExcelFileParameter> configuratorExcelFileParameters)
        {
    
            // All three delegates passed here are empty, so nothing runs beyond DataHelper.Save's
            // own work.
            DataHelper.Save(trm, configuratorExcelFileParameters, (tm,p) => { }, (tm, p) => { }, p => { });
        }
        #endregion pm_CONFIGURATOR_EXCEL_FILE_PARAMETER_Insert

        #region pm_CONFIGURATOR_EXCEL_FILE_PARAMETER_GetCount

        public int CountConfiguratorExcelFileParameters(FilterQueryBuilder fqb)
        {
            return CountConfiguratorExcelFileParameters(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }
        public int CountConfiguratorExcelFileParameters(string where)
        {
            return CountConfiguratorExcelFileParameters(where, null, null);
        }

        public int CountConfiguratorExcelFileParameters(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            int returns = -1;
            using (TransactionManager tm = Data.DataRepository.Provider.CreateTransaction())
            {
                string whereclause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                // The filtered select becomes a subquery, so the where fragment is reused
                // unchanged; where "A=1" on table T gives "select count(0) from (Select * from
                // dbo.T Where A=1) as _sq_".
                string sqlString = string.Format("select count(0) from (Select * from dbo.{0}{1}) as _sq_", dbTableName, whereclause);
                using (
                    DbCommand cmd =
                        tm.Database.GetSqlStringCommand(sqlString)
                    )
                {
                    // Binding is driven by the presence of values; the where-only overload passes
                    // neither mapper nor values, so it skips this block.
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }
                    // SQL Server's COUNT returns int, which matches this cast.
                    returns = (int)tm.Database.ExecuteScalar(cmd);
                }
            }

            return returns;
        }
        #endregion

        

    }
}
