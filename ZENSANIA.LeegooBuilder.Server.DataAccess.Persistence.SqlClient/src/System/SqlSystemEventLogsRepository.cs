/*
 * Reads, counts and saves SystemEventLog rows with SQL text built from table and column names that
 * the static fields resolve once from the entity type. Every select overload ends in the
 * seven-parameter SelectSystemEventLogs, which adds an optional TOP, WHERE and ORDER BY and binds
 * parameters. When control fields are requested it also joins user names; it then maps each row,
 * runs the caller's callback and calls AcceptChanges. The public Save overloads wrap
 * DataHelper.Save in a transaction that commits or rolls back, and the count path wraps the same
 * filter in a count(0) subquery.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
    public class SqlSystemEventLogsRepository : ISystemEventLogsRepository
    {
        /// <summary>
        /// Set only by the second constructor; it stays null after the parameterless one and is
        /// passed as-is to DataHelper.Save.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;
        public SystemEventLogs LoadByEventName(string eventName)
        {
            return SelectSystemEventLogs(where: $"{DbFieldNameEvent}=@p1",
                                         orderby: null,
                                         parameterMapper: new OneParameterMapper(),
                                         parameterValues: new object[] { eventName },
                                         doForAll: null);
        }
        public SqlSystemEventLogsRepository()
        {
        }
        public SqlSystemEventLogsRepository(ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
        }
        public ILeegooBuilderProvider CurrentProvider
        {
            get
            {
                return DataRepository.Provider;
            }
        }
        /// <summary>
        /// SingleOrDefault gives null when no row matches and throws if more than one does. The key
        /// is qualified with the table name, which keeps it unambiguous if the same filter is used
        /// in the joined control-field query.
        /// </summary>
        public SystemEventLog LoadByPrimaryKey(Guid primaryKeyValue)
        {
            var systemeventlogs = SelectSystemEventLogs(where: $"{dbTableName}.{dbFieldNamePrimaryKey}=@p1",
                                                        orderby: null,
                                                        parameterMapper: new PrimaryKeyParameterMapper(),
                                                        parameterValues: new object[] { primaryKeyValue },
                                                        doForAll: null);
            return systemeventlogs.SingleOrDefault();
        }
        public SystemEventLogs SelectSystemEventLogs(string where, string orderby, Action<SystemEventLog> doForAll)
        {
            return SelectSystemEventLogs(where: where, orderby: orderby, parameterMapper: null, parameterValues: null, doForAll: doForAll);
        }
        #region collection get methods
        /// <summary>
        /// With isQueryControlFields true, the row also carries ModifierName and CreatorName from
        /// the joined user table and is mapped with GetFullMap1.
        /// </summary>
        public SystemEventLog LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            return SelectSystemEventLogs(
                                         where: $"{dbTableName}.{dbFieldNamePrimaryKey}=@p1"
                                         , orderby: null
                                         , parameterMapper: new PrimaryKeyParameterMapper()
                                         , parameterValues: new object[] { primaryKeyValue }
                                         , doForAll: null
                                         , isQueryControlFields: isQueryControlFields).SingleOrDefault();
        }
        public SystemEventLogs SelectSystemEventLogs(string where, string orderby, Action<SystemEventLog> doForAll, bool isQueryControlFields)
        {
            return SelectSystemEventLogs(
                                         where: where
                                         , orderby: orderby
                                         , parameterMapper: null
                                         , parameterValues: null
                                         , doForAll: doForAll
                                         , isQueryControlFields: isQueryControlFields);
        }
        public SystemEventLogs SelectSystemEventLogs(FilterQueryBuilder fqb, Action<SystemEventLog> doForAll, bool isQueryControlFields)
        {
            // -1 is the sentinel for "no TOP clause"; for example, MaxRowNumber 50 with the
            // unlimited flag off becomes "Top 50" in the final command.
            long maxRows = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectSystemEventLogs(
                                         MaxRowNumber: maxRows
                                         , where: fqb.WhereClause
                                         , orderby: fqb.OrderBy
                                         , parameterMapper:  fqb.ParamsMapper
                                         , parameterValues:  fqb.ParamsValue
                                         , doForAll: doForAll 
                                         , isQueryControlFields: isQueryControlFields);
        }
        public SystemEventLogs SelectSystemEventLogs(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<SystemEventLog> doForAll, bool isQueryControlFields)
        {
            return SelectSystemEventLogs(MaxRowNumber: -1, where: where, orderby: orderby, parameterMapper: parameterMapper, parameterValues: parameterValues, doForAll: doForAll, isQueryControlFields: isQueryControlFields);
        }
        /// <summary>
        /// Same as the control-field variant above but always reads the plain table only.
        /// </summary>
        public SystemEventLogs SelectSystemEventLogs(FilterQueryBuilder fqb, Action<SystemEventLog> doForAll)
        {
            long maxRows = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectSystemEventLogs(MaxRowNumber: maxRows, where: fqb.WhereClause, orderby: fqb.OrderBy, parameterMapper:  fqb.ParamsMapper, parameterValues:  fqb.ParamsValue, doForAll: doForAll, isQueryControlFields: false);
        }
        public SystemEventLogs SelectSystemEventLogs(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<SystemEventLog> doForAll)
        {
            return SelectSystemEventLogs(MaxRowNumber: -1, where: where, orderby: orderby, parameterMapper: parameterMapper, parameterValues: parameterValues, doForAll: doForAll, isQueryControlFields: false);
        }
        /// <summary>
        /// The row mapper must match the query shape: GetFullMap1 is paired with the joined query
        /// that adds the two user-name columns, and GetFullMap with the plain "*" query.
        /// </summary>
        public SystemEventLogs SelectSystemEventLogs(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<SystemEventLog> doForAll, bool isQueryControlFields)
        {
            IRowMapper<SystemEventLog> map;
            if (isQueryControlFields)
                map = SystemEventLogHelper.GetFullMap1();
            else
                map = SystemEventLogHelper.GetFullMap();


            SystemEventLogs sportseventsuserdefineds = new SystemEventLogs();
            var provider = DataRepository.Provider;
            // No BeginTransaction is called here; the transaction manager serves only to reach the
            // Database used to build and run the command.
            using (var transactionManager = provider.CreateTransaction())
            {
                // where and orderby are inserted verbatim, so values belong in @p parameters; for
                // example, "X=@p1" becomes " Where X=@p1", and an empty or null filter adds
                // nothing.
                string sWhere = String.IsNullOrEmpty(where) ? string.Empty : String.Format(" Where {0}", where);
                string sOrderBy = String.IsNullOrEmpty(orderby) ? string.Empty : String.Format(" Order By {0}", orderby);
                string sCommand;
                if (isQueryControlFields)
                {
                    // SYS_BENUTZER is joined twice, as b for CHG_USER and c for REC_USER. The
                    // joins are left outer, so rows whose user ids have no match are still
                    // returned, with null names. With MaxRowNumber 10 and no filter this yields
                    // "Select Top 10 T.*, b.USERNAME As ModifierName, ..." where T is the table
                    // name.
                    sCommand = String.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
                                                               MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(),
                                                               dbTableName,
                                                               sWhere,
                                                               sOrderBy);
                }
                else
                {
                    // Without a limit, {0} is empty and the text reads "Select  * from dbo.T"; the
                    // extra space does no harm.
                    sCommand = String.Format(@"Select {0} * from dbo.{1}{2}{3}"
                                                      , MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString()
                                                      , dbTableName
                                                      , sWhere
                                                      , sOrderBy);
                }
                using (DbCommand userdefineddetailsCmd = transactionManager.Database.GetSqlStringCommand(sCommand))
                {
                    // Uses the provider's default timeout for every select, whatever the row
                    // limit.
                    userdefineddetailsCmd.CommandTimeout = provider.DefaultCommandTimeout;
                    if (parameterMapper != null)
                    {
                        // Null entries are turned into DBNull.Value before binding. When a mapper
                        // is supplied, parameterValues must not be null, because Select is called
                        // on it.
                        parameterMapper.AssignParameters(userdefineddetailsCmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }
                    using (NullableDataReader reader = new NullableDataReader(transactionManager.Database.ExecuteReader(userdefineddetailsCmd)))
                    {
                        while (reader.Read())
                        {
                            // The callback runs before AcceptChanges and before the row is added,
                            // so whatever it sets on the entity is already in place when
                            // AcceptChanges is called.
                            SystemEventLog t = map.MapRow(reader);
                            if (doForAll != null)
                                doForAll(t);
                            t.AcceptChanges();
                            sportseventsuserdefineds.Add(t);
                        }
                    }
                }
            }
            // Rows keep the order the reader returned them in, which follows orderby when one is
            // given.
            return sportseventsuserdefineds;
        }
        #endregion
        #region save methods

        /// <summary>
        /// Wraps the single entity in a one-item list so it shares the transactional list path.
        /// </summary>
        public CoreErrorInfo Save(SystemEventLog systemEventLog)
        {
            List<SystemEventLog> SystemEventLogs = new List<SystemEventLog>();
            SystemEventLogs.Add(systemEventLog);
            return Save(SystemEventLogs);
        }
        /// <summary>
        /// Returns null on success. On any exception the whole batch is rolled back and the
        /// exception is wrapped in the returned CoreErrorInfo instead of being thrown, so callers
        /// must check the result.
        /// </summary>
        public CoreErrorInfo Save(
                                          IList<SystemEventLog> systemEventLogs)
        {
            CoreErrorInfo result = null;
            using (TransactionManager transactionManager = DataRepository.Provider.CreateTransaction())
            {
                transactionManager.BeginTransaction();
                try
                {
                    this.Save(transactionManager, systemEventLogs);
                    transactionManager.Commit();
                }
                catch (Exception ex)
                {
                    transactionManager.Rollback();
                    result = new CoreErrorInfo(ex);
                }
            }
            return result;
        }
        /// <summary>
        /// For callers that already hold a transaction: nothing is committed or rolled back here,
        /// and exceptions propagate to the caller.
        /// </summary>
        internal void Save(TransactionManager trm, SystemEventLog systemEventLog)
        {
            List<SystemEventLog> SystemEventLogs = new List<SystemEventLog>();
            SystemEventLogs.Add(systemEventLog);
            Save(trm, SystemEventLogs);
        }
        internal void Save(
                                          TransactionManager trm,
                                          IList<SystemEventLog> systemEventLogs)
        {
            // Three empty delegates go to DataHelper.Save, so no extra work runs at those hook
            // points. The startup info may be null if the parameterless constructor was used.
            DataHelper.Save(trm, systemEventLogs, (tm, p) => { }
                             , (tm, p) => { }
                             , p => { }
                             , _CoreStartupInfo);
        }
        #endregion
        #region count methods
        /// <summary>
        /// Only the filter and its parameters are used; the builder's row limit and ordering are
        /// ignored, so the count covers every matching row.
        /// </summary>
        public int CountSystemEventLogs(FilterQueryBuilder fqb)
        {
            return CountSystemEventLogs(where:    fqb.WhereClause,
                                              parameterMapper: fqb.ParamsMapper,
                                              parameterValues: fqb.ParamsValue);
        }
        public int CountSystemEventLogs(string where)
        {
            return CountSystemEventLogs(where, null, null);
        }
        /// <summary>
        /// Parameters are bound only when parameterValues is non-null, with null entries converted
        /// to DBNull.Value as in the select path.
        /// </summary>
        public int CountSystemEventLogs(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            // The -1 start value is always replaced, because ExecuteScalar either returns the
            // count or throws.
            int count = -1;
            var provider = DataRepository.Provider;
            using (var transactionManager = provider.CreateTransaction())
            {
                string sWhere = String.IsNullOrEmpty(where) ? string.Empty : String.Format(" Where {0}", where);
                // For example, where "A=1" gives "select count(0) from (Select * from dbo.T as
                // _main Where A=1) as _sq_"; inside the subquery the table is aliased _main.
                var sCommand = String.Format(@"select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, sWhere);
                using (DbCommand userdefineddetailsCmd = transactionManager.Database.GetSqlStringCommand(sCommand))
                {
                    userdefineddetailsCmd.CommandTimeout = provider.DefaultCommandTimeout;
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(userdefineddetailsCmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }
                    // count(0) yields a SQL int, which the direct (int) cast unboxes.
                    count = (int)transactionManager.Database.ExecuteScalar(userdefineddetailsCmd);
                }
            }
            return count;
        }
        #endregion
        /// <summary>
        /// Resolved once per type load from the SystemEventLog metadata and used by
        /// LoadByEventName.
        /// </summary>
        private static readonly string DbFieldNameEvent = DataHelper.GetFieldName(typeof(SystemEventLog), "Event");

        #region Private Fields
        /// <summary>
        /// Single() requires the entity to have exactly one key property; with none or several,
        /// this static initializer throws and the repository type cannot be used.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(SystemEventLog), DataHelper.KeyPropertiesCache(typeof(SystemEventLog)).Single().Name);
        /// <summary>
        /// Table name used in every generated statement, always prefixed with the dbo schema.
        /// </summary>
        private static string dbTableName = DataHelper.GetTableName(typeof(SystemEventLog));
        #endregion
    }
}
