/*
 * Reads, saves and counts custom query records in one database table whose table and column names
 * come from DataHelper's mapping of CustomQuery. Every read overload funnels into the
 * seven-argument SelectCustomQueries, which builds SQL from optional where and order-by fragments,
 * an optional TOP limit and optional joins to the user table, then maps each row, runs an optional
 * callback and marks the row unchanged. Saves run inside a transaction from
 * DataRepository.Provider and turn any exception into a CoreErrorInfo after rollback. Counting
 * wraps the filtered select in a subquery.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Text;

    using Microsoft.Practices.EnterpriseLibrary.Data;

    using ZENSANIA.DataTransfer;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
    using global::System.Data.Common;
    using global::System.Linq;
    using Persistence;
    using Server.DataAccess.Core;
    using Server.DataAccess.Core.System;


    /// <summary>
    /// Repository over the CustomQuery table; all database access goes through the static
    /// DataRepository.Provider, so instances hold only the optional startup info.
    /// </summary>
    public class SqlCustomQueriesRepository : ICustomQueriesRepository, IBaseRepository
    {
        #region LoadAllCustomQueries
        public Server.DataAccess.Core.System.CustomQueries LoadAllCustomQueries()
        {
            // With no where, order-by or callback, every row is returned in database order, with
            // no TOP limit.
            return SelectCustomQueries(null, null, null);
        }
        #endregion
        #region GetCustomQueriesByType
        /// <summary>
        /// These names are resolved once, when the type is first used, and are shared by every
        /// query built below.
        /// </summary>
        private static string dbFieldNameType = DataHelper.GetFieldName(typeof (Server.DataAccess.Core.System.CustomQuery), "Type");
        /// <summary>
        /// Single() makes type initialization throw unless CustomQuery has exactly one key
        /// property.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(Server.DataAccess.Core.System.CustomQuery), DataHelper.KeyPropertiesCache(typeof(Server.DataAccess.Core.System.CustomQuery)).Single().Name);
        private static string dbTableName = DataHelper.GetTableName(typeof(Server.DataAccess.Core.System.CustomQuery));
        public Server.DataAccess.Core.System.CustomQueries GetCustomQueriesByType(CustomQueryType queryType)
        {
            // The column name is used without a table prefix, and the enum is bound as its int
            // value through the one @p1 placeholder.
            return SelectCustomQueries(dbFieldNameType + "=@p1", null, new OneParameterMapper(), new object[] { (int)queryType }, null);
        }

        #endregion

        #region Constructor

        public SqlCustomQueriesRepository():base()
        {
            OnCreated();
        }
        
        private void OnCreated()
        {
        }        
        /// <summary>
        /// The stored startup info is passed on to DataHelper.Save; the parameterless constructor
        /// leaves it null.
        /// </summary>
        public SqlCustomQueriesRepository(ICoreStartupInfo coreStartupInfo):base()
        {
            this._CoreStartupInfo = coreStartupInfo;
            OnCreated();
        }

        private ICoreStartupInfo _CoreStartupInfo = null;
        
        /// <summary>
        /// Returns the same static provider that every method here uses.
        /// </summary>
        public ILeegooBuilderProvider CurrentProvider
        {
            get { return DataRepository.Provider; }
        }
        #endregion



        public CustomQuery LoadByPrimaryKey(global::System.Guid primaryKeyValue)
        {
            // The column is prefixed with the table name, so the same condition also works in the
            // joined control-fields query.
            string where = string.Format("{0}.{1}=@p1",dbTableName, dbFieldNamePrimaryKey);

			// SingleOrDefault returns null when no row matches and throws if more than one does.
			return this.SelectCustomQueries(where,null, new PrimaryKeyParameterMapper(), new object[] {primaryKeyValue},null).SingleOrDefault();
        }
        public CustomQueries SelectCustomQueries(string where, string orderby, Action<CustomQuery> doForAll)
        {
            return SelectCustomQueries(where, orderby, null, null, doForAll);
        }

        #region LoadByPrimaryKey

        public CustomQuery LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields)
        {
            string where = string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey);
            return this.SelectCustomQueries(where, null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null,isQueryControlFields).SingleOrDefault();
        }
        #endregion
        #region SelectCustomQueries
        public CustomQueries SelectCustomQueries(string where, string orderby, Action<CustomQuery> doForAll, bool isQueryControlFields)
        {
            return SelectCustomQueries(where, orderby, null, null, doForAll, isQueryControlFields);
        }
        public Server.DataAccess.Core.System.CustomQueries SelectCustomQueries(FilterQueryBuilder fqb, Action<CustomQuery> doForAll, bool isQueryControlFields)
        {
            // -1 is the value the core select treats as no row limit.
            var maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectCustomQueries(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }
        #endregion
        #region SelectCustomQueries
        public Server.DataAccess.Core.System.CustomQueries SelectCustomQueries(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<CustomQuery> doForAll, bool isQueryControlFields)
        {
            return SelectCustomQueries(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }
        public Server.DataAccess.Core.System.CustomQueries SelectCustomQueries(FilterQueryBuilder fqb, Action<CustomQuery> doForAll)
        {
            var maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectCustomQueries(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }
        public Server.DataAccess.Core.System.CustomQueries SelectCustomQueries(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<CustomQuery> doForAll)
        {
            return SelectCustomQueries(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        /// <summary>
        /// isQueryControlFields picks both the SQL shape and the row map, so the map always matches
        /// the selected columns.
        /// </summary>
        public Server.DataAccess.Core.System.CustomQueries SelectCustomQueries(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<CustomQuery> doForAll, bool isQueryControlFields)
        {
            var mapToCollection = isQueryControlFields ? CustomQueryHelper.GetFullMap1() : CustomQueryHelper.GetFullMap();
            var returnVal = new global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomQueries();
            
            var provider = DataRepository.Provider;
            // The transaction manager is used only to reach the Database; no transaction is begun
            // for reading.
            using (TransactionManager trm = provider.CreateTransaction())
            {
                // The where text is inserted as given, so callers must use placeholders that match
                // the parameter mapper.
                string strWhere = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                var strOrderBy = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);

                // Any limit other than -1 becomes a literal TOP, so 0 yields no rows; for example,
                // 10 with table T and where x=@p1 gives "Select Top 10 * from dbo.T Where x=@p1".
                // The control-fields form left-joins SYS_BENUTZER twice, on CHG_USER for
                // ModifierName and on REC_USER for CreatorName, so rows without a matching user
                // still appear with null names.
                var sqlStr = isQueryControlFields ?
                		string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
                        (MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber.ToString(),
                        dbTableName,
                        strWhere,
                        strOrderBy) :

                        string.Format("Select {0} * from dbo.{1}{2}{3}",
                        (MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber.ToString(),
                        dbTableName,
                        strWhere,
                        strOrderBy);

                using (DbCommand cmd = trm.Database.GetSqlStringCommand(sqlStr))
                {
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;
                    if (parameterMapper != null)
                    {
                        // Null values are sent as DBNull; when a mapper is given, parameterValues
                        // must not itself be null.
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }
                    using (NullableDataReader reader = new NullableDataReader(trm.Database.ExecuteReader(cmd)))
                    {
                        while (reader.Read())
                        {
                            var p_collection = mapToCollection.MapRow(reader);
                            // The callback runs before AcceptChanges, so any changes it makes to
                            // the row count as its loaded state.
                            if (doForAll != null) doForAll(p_collection);
                            p_collection.AcceptChanges();
                            returnVal.Add(p_collection);
                        }
                    }
                }
            }
            return returnVal;
        }
        #endregion
        #region Save
        /// <summary>
        /// Wraps the single item in a list so that both overloads share one transaction path.
        /// </summary>
        public CoreErrorInfo Save(CustomQuery customQuery)
        {
            var col = new List<CustomQuery>();
            col.Add(customQuery);
            return this.Save(col);
        }
        /// <summary>
        /// Returns null on success; on failure the whole batch is rolled back and the exception is
        /// returned inside a CoreErrorInfo instead of being thrown.
        /// </summary>
        public CoreErrorInfo Save(global::System.Collections.Generic.IList<CustomQuery> customQueries)
        {
            Exception exception = null;
            using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
            {
                trm.BeginTransaction();
                try
                {
                    Save(trm, customQueries);
                    trm.Commit();
                }
                catch (Exception ex)
                {
                    trm.Rollback();
                    exception = ex;
                }
            }
            CoreErrorInfo coreErrorInfo = null;
            if (exception != null) coreErrorInfo = new CoreErrorInfo(exception);
            return coreErrorInfo;
        }

        /// <summary>
        /// Internal overloads for callers that already own a transaction; they never commit or roll
        /// back themselves.
        /// </summary>
        internal void Save(TransactionManager trm, CustomQuery customQuery)
        {
            var col = new List<CustomQuery>();
            col.Add(customQuery);
            this.Save(trm, col);
        }

        internal void Save(TransactionManager trm, global::System.Collections.Generic.IList<CustomQuery> customQueries)
        {
            // DataHelper.Save is given three empty callbacks and the startup info taken from the
            // constructor.
            DataHelper.Save(trm, customQueries, (TransactionManager tm, CustomQuery p) =>
            {

            }, (TransactionManager tm, CustomQuery PreferenceSetting) =>
            {

            }, (CustomQuery PreferenceSetting) =>
            {

            }, this._CoreStartupInfo);
        }
        #endregion
        #region CountCustomQuerys

        /// <summary>
        /// The builder's row limit and order-by are ignored, because a count needs neither.
        /// </summary>
        public int CountCustomQueries(FilterQueryBuilder fqb)
        {
            return CountCustomQueries(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }
		public int CountCustomQueries(string where)
		{
			return CountCustomQueries(where,null,null);
		}

        public int CountCustomQueries(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            // -1 is returned only if no value is assigned, since ExecuteScalar's result always
            // replaces it.
            int returnVal = -1;
            var provider = DataRepository.Provider;
            using (TransactionManager trm = provider.CreateTransaction())
            {
                string strWhere = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                // For example, where Type=@p1 gives "select count(0) from (Select * from dbo.T as
                // _main Where Type=@p1) as _sq_"; the _main alias lets a where clause refer to the
                // table by that name.
                string sqlStr = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, strWhere);
                using (DbCommand cmd = trm.Database.GetSqlStringCommand(sqlStr))
                {
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;
                    // Parameters are bound only when values are given; a plain where string runs
                    // with no parameters.
                    if (parameterValues != null)
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    // The scalar is cast straight to int.
                    returnVal = (int)trm.Database.ExecuteScalar(cmd);
                }
            }
            return returnVal;
        }
        #endregion

    }
}
