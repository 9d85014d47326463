/*
 * Reads and writes rows of the table mapped by SystemProtocolFields through the shared provider in
 * DataRepository. The many SelectSystemProtocols overloads fill in defaults and all lead to the
 * seven-argument overload. That overload builds SQL text from the caller's where and order-by
 * fragments and an optional Top N, binds parameters, maps each row, runs an optional callback and
 * collects the results into a SystemProtocols collection. Public Save overloads open and commit
 * their own transaction, while the internal ones run inside a transaction the caller owns. The
 * Count overloads run a count query over the same table.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
	/// <summary> 
	/// This class is the Sql implementation of the ISystemProtocolsRepository.
	/// </summary>	
	public class SqlSystemProtocolsRepository : ISystemProtocolsRepository
	{
        #region declarations

        /// <summary>
        /// Resolved once when the type is first used; Single throws unless SystemProtocolFields has
        /// exactly one key property, which makes the type initializer fail.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(SystemProtocolFields), DataHelper.KeyPropertiesCache(typeof(SystemProtocolFields)).Single().Name);
        private static string dbTableName = DataHelper.GetTableName(typeof(SystemProtocolFields));

        #endregion

        /// <summary>
        /// Returns every row of the table, with no filter, ordering or row limit.
        /// </summary>
        public SystemProtocols Load()
        {
            return SelectSystemProtocols(null, null, null);
        }

        /// <summary>
        /// Set only by the constructor that takes startup info; with the parameterless constructor
        /// it stays null when handed to DataHelper.Save.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;

        public SqlSystemProtocolsRepository()
        {

        }

        public SqlSystemProtocolsRepository(ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
        }

        /// <summary>
        /// Exposes the shared static provider; the select and count methods read
        /// DataRepository.Provider directly rather than through this property.
        /// </summary>
        public ILeegooBuilderProvider CurrentProvider
		{
			get { return DataRepository.Provider; }
		}

        public SystemProtocolFields LoadByPrimaryKey(Guid primaryKeyValue)
        {
            return SelectSystemProtocols(
                  string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey)
                , null
                , new PrimaryKeyParameterMapper()
                , new object[] { primaryKeyValue }
                , null).SingleOrDefault();
        }

        public SystemProtocols SelectSystemProtocols(
              string where
            , string orderby
            , Action<SystemProtocolFields> doForAll)
        {
            return SelectSystemProtocols(where, orderby, null, null, doForAll);
        }

        /// <summary>
        /// Same lookup, but with isQueryControlFields true the row also carries the modifier and
        /// creator user names from the joined user table.
        /// </summary>
        public SystemProtocolFields LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            return SelectSystemProtocols(
                  string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey)
                , null
                , new PrimaryKeyParameterMapper()
                , new object[] { primaryKeyValue }
                , null, isQueryControlFields).SingleOrDefault();
        }

        public SystemProtocols SelectSystemProtocols(
              string where
            , string orderby
            , Action<SystemProtocolFields> doForAll
            , bool isQueryControlFields)
        {
            return SelectSystemProtocols(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        public SystemProtocols SelectSystemProtocols(
              FilterQueryBuilder fqb
            , Action<SystemProtocolFields> doForAll
            , bool isQueryControlFields)
        {
            // A MaxRowNumber of -1 is the sentinel for no Top clause; e.g. MaxRowNumber 50 with a
            // limit in force gives "Select Top 50 * from dbo.TABLE...".
            var selectTopN = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;

            return SelectSystemProtocols(selectTopN, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        public SystemProtocols SelectSystemProtocols(
              string where
            , string orderby
            , IParameterMapper parameterMapper
            , object[] parameterValues
            , Action<SystemProtocolFields> doForAll
            , bool isQueryControlFields)
        {
            return SelectSystemProtocols(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public SystemProtocols SelectSystemProtocols(
            FilterQueryBuilder fqb
            , Action<SystemProtocolFields> doForAll)
        {
            var selectTopN = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;

            return SelectSystemProtocols(selectTopN, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        public SystemProtocols SelectSystemProtocols(
              string where
            , string orderby
            , IParameterMapper parameterMapper
            , object[] parameterValues
            , Action<SystemProtocolFields> doForAll)
        {
            return SelectSystemProtocols(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        /// <summary>
        /// Core query: where and orderby are bare fragments without their keywords, MaxRowNumber -1
        /// means unlimited, and doForAll, if given, sees each mapped row before it is added.
        /// </summary>
        public SystemProtocols SelectSystemProtocols(
              long MaxRowNumber
            , string where
            , string orderby
            , IParameterMapper parameterMapper
            , object[] parameterValues
            , Action<SystemProtocolFields> doForAll
            , bool isQueryControlFields)
        {
            IRowMapper<SystemProtocolFields> rowmapper;

            // The control-field query returns the extra ModifierName and CreatorName columns, so
            // it needs the alternative row map.
            if (isQueryControlFields)
            {
                rowmapper = SystemProtocolFieldsHelper.GetFullMap1();
            }
            else
            {
                rowmapper = SystemProtocolFieldsHelper.GetFullMap();
            }

            var rValue = new SystemProtocols();
            var provider = DataRepository.Provider;

            // The transaction manager serves only as the database scope here; no transaction is
            // begun for this read.
            using (var tm = provider.CreateTransaction())
            {
                // Keyword and leading space are added here, so callers pass only the condition,
                // e.g. "X=1" becomes " Where X=1".
                var whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                var orderByClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
                string sql;
                if (isQueryControlFields)
                {
                    // Left outer joins keep rows whose CHG_USER or REC_USER has no matching user,
                    // leaving the name columns null; the caller's where clause can refer to the
                    // table by its name because the table is not aliased.
                    sql = string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}"
                    , (MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber.ToString()
                    , dbTableName
                    , whereClause
                    , orderByClause);
                }
                else
                {
                    // The Top part sits in {0} with its own spacing, so an empty value leaves only
                    // an extra space, e.g. "Select  * from dbo.TABLE Where X=1".
                    sql = string.Format(@"Select {0} * from dbo.{1}{2}{3}"
                    , (MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber.ToString()
                    , dbTableName
                    , whereClause
                    , orderByClause);
                }

                using (var cmd = (DbCommand)tm.Database.GetSqlStringCommand(sql))
                {
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;
                    if (parameterMapper != null)
                    {
                        // Null values are swapped for DBNull.Value so they are sent as SQL NULL;
                        // parameterValues must not be null whenever a mapper is given, or Select
                        // throws.
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }

                    using (var reader = new NullableDataReader(tm.Database.ExecuteReader(cmd)))
                    {
                        while (reader.Read())
                        {
                            // Each row is mapped, handed to doForAll, then marked accepted, so
                            // whatever the callback sets is already in place when AcceptChanges
                            // runs.
                            var temp = rowmapper.MapRow(reader);
                            if (doForAll != null)
                            {
                                doForAll(temp);
                            }
                            temp.AcceptChanges();

                            rValue.Add(temp);
                        }

                    }
                }
            }

            return rValue;
        }

        public CoreErrorInfo Save(SystemProtocolFields systemProtocolFields)
        {
            var temp = new List<SystemProtocolFields>();
            temp.Add(systemProtocolFields);

            return Save(temp);
        }

        /// <summary>
        /// Returns null on success; any exception rolls back the whole list and comes back wrapped
        /// in a CoreErrorInfo instead of being thrown.
        /// </summary>
        public CoreErrorInfo Save(IList<SystemProtocolFields> systemProtocols)
        {
            CoreErrorInfo returnValue = null;
            using (var tm = DataRepository.Provider.CreateTransaction())
            {
                tm.BeginTransaction();

                try
                {
                    this.Save(tm, systemProtocols);

                    tm.Commit();
                }
                catch (Exception ex)
                {
                    tm.Rollback();
                    returnValue = new CoreErrorInfo(ex);
                }
            }

            return returnValue;
        }

        internal void Save(TransactionManager trm, SystemProtocolFields systemProtocolFields)
        {
            var temp = new List<SystemProtocolFields>();
            temp.Add(systemProtocolFields);

            Save(trm, temp);
        }

        /// <summary>
        /// Runs inside the caller's transaction and neither commits nor rolls back; the three empty
        /// delegates mean no extra work is attached to the save.
        /// </summary>
        internal void Save(TransactionManager trm, IList<SystemProtocolFields> systemProtocols)
        {
            DataHelper.Save(trm
                            , systemProtocols
                            , (tm, p) => { }
                            , (tm, p) => { }
                            , p => { }
                            , _CoreStartupInfo);
        }

        public int CountSystemProtocols(FilterQueryBuilder fqb)
        {
            return CountSystemProtocols(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        public int CountSystemProtocols(string where)
        {
            return CountSystemProtocols(where, null, null);
        }

        /// <summary>
        /// The count follows the select's rules: where is a bare condition, and parameters are
        /// bound the same way.
        /// </summary>
        public int CountSystemProtocols(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            int returnValue = -1;
            var provider = DataRepository.Provider;

            using (var tm = provider.CreateTransaction())
            {
                var whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                // Counting over a subquery keeps the caller's where clause in the same form as
                // the select, so any qualification by table name resolves inside the
                // derived table.
                var sql = string.Format(@"select count(0) from (Select * from dbo.{0}{1}) as _sq_", dbTableName, whereClause);

                using (var cmd = (DbCommand)tm.Database.GetSqlStringCommand(sql))
                {
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;

                    // Only the values array is checked, so passing values also requires passing a
                    // mapper.
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }

                    // COUNT returns an int, so the scalar is cast directly; returnValue keeps -1
                    // only if no assignment happens.
                    returnValue = (int)tm.Database.ExecuteScalar(cmd);
                }

            }

            return returnValue;
        }
    }
}
