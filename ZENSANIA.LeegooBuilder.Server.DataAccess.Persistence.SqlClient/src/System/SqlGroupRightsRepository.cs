/*
 * Reads, counts and saves GroupRightItem rows in a table whose table and column names are resolved
 * once from DataHelper mapping metadata. Every read overload ends in the seven-argument
 * SelectGroupRights, which builds a SELECT with optional TOP, WHERE and ORDER BY parts, binds
 * values through an IParameterMapper, maps each row, runs an optional callback and accepts the
 * item before adding it to a GroupRights collection. Saving opens a transaction from
 * DataRepository.Provider and hands the list to DataHelper.Save together with the startup info
 * given to the constructor.
 */
#region References

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;
using DataHelper = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper;

#endregion

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
    public partial class SqlGroupRightsRepository : IGroupRightsRepository
    {
        /// <summary>
        /// Only the second constructor sets this; with the parameterless constructor it stays null
        /// and is passed to DataHelper.Save as is.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;

        private static string dbFieldNameUsergroupID =
            DataHelper.GetFieldName(typeof(GroupRightItem), "UsergroupID");

        /// <summary>
        /// Single() throws if GroupRightItem declares zero or several key properties, and since
        /// this is a static initializer the failure shows up when the type is first used.
        /// </summary>
        private static string dbFieldNamePrimaryKey =
            DataHelper.GetFieldName(typeof(GroupRightItem),
                DataHelper.KeyPropertiesCache(typeof(GroupRightItem)).Single().Name);

        private static string dbTableName =
            DataHelper.GetTableName(typeof(GroupRightItem));

        public GroupRights LoadByUserGroupID(Guid usergroupID)
        {
            return LoadByUserGroupID(usergroupID, null);
        }

        /// <summary>
        /// The usergroup is written into LbuserGroup of every loaded item through the callback; the
        /// public overload passes null, so that property ends up null.
        /// </summary>
        private GroupRights LoadByUserGroupID(Guid usergroupID, LBUsergroup usergroup)
        {
            // The column is unqualified here, and PrimaryKeyParameterMapper binds the single value
            // to @p1.
            var result = SelectGroupRights(
                string.Format("{0}=@p1", dbFieldNameUsergroupID),
                null,
                new PrimaryKeyParameterMapper(),
                new object[] {usergroupID},
                x => { x.LbuserGroup = usergroup; });
            return result;
        }

        public GroupRights Load()
        {
            // No filter and no ordering, so every row of the table is loaded.
            return SelectGroupRights(null, null, null);
        }

        public SqlGroupRightsRepository()
        {
        }

        public SqlGroupRightsRepository(ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
        }

        public ILeegooBuilderProvider CurrentProvider
        {
            get { return DataRepository.Provider; }
        }

        public GroupRightItem LoadByPrimaryKey(Guid primaryKeyValue)
        {
            // The column is qualified with the table name; SingleOrDefault gives null when no row
            // matches and throws if more than one does.
            return SelectGroupRights(
                string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null,
                new PrimaryKeyParameterMapper(), new object[] {primaryKeyValue}, null).SingleOrDefault();
        }

        public GroupRights SelectGroupRights(string where, string orderby, Action<GroupRightItem> doForAll)
        {
            return SelectGroupRights(where, orderby, null, null, doForAll);
        }

        public GroupRightItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            // Qualifying the key column keeps it unambiguous when control fields are queried,
            // because that query joins SYS_BENUTZER twice.
            return SelectGroupRights(
                string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(),
                new object[] {primaryKeyValue}, null, isQueryControlFields).SingleOrDefault();
        }

        public GroupRights SelectGroupRights(
            string where, string orderby, Action<GroupRightItem> doForAll,
            bool isQueryControlFields)
        {
            return SelectGroupRights(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        public GroupRights SelectGroupRights(
            FilterQueryBuilder fqb, Action<GroupRightItem> doForAll,
            bool isQueryControlFields)
        {
            // -1 is the value the core query reads as "no TOP clause".
            var maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectGroupRights(maxRowNumber
                , fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper,
                fqb.ParamsValue, doForAll,
                isQueryControlFields);
        }

        public GroupRights SelectGroupRights(string where, string orderby,
            IParameterMapper parameterMapper, object[] parameterValues, Action<GroupRightItem> doForAll,
            bool isQueryControlFields)
        {
            return SelectGroupRights(-1, where, orderby, parameterMapper, parameterValues, doForAll,
                isQueryControlFields);
        }

        public GroupRights SelectGroupRights(
            FilterQueryBuilder fqb, Action<GroupRightItem> doForAll)
        {
            var maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectGroupRights(maxRowNumber
                , fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper,
                fqb.ParamsValue, doForAll, false);
        }

        public GroupRights SelectGroupRights(string where, string orderby,
            IParameterMapper parameterMapper, object[] parameterValues, Action<GroupRightItem> doForAll)
        {
            return SelectGroupRights(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        public GroupRights SelectGroupRights(long MaxRowNumber, string where, string orderby,
            IParameterMapper parameterMapper, object[] parameterValues, Action<GroupRightItem> doForAll,
            bool isQueryControlFields)
        {
            // The joined query adds ModifierName and CreatorName columns, so it is read with the
            // map chosen for control fields.
            var map = isQueryControlFields
                ? GroupRightItemHelper.GetFullMap1()
                : GroupRightItemHelper.GetFullMap();
            var result = new GroupRights();

            var provider = DataRepository.Provider;
            // No BeginTransaction is called for reads; the manager only supplies the Database used
            // to run the command.
            using (var trm = provider.CreateTransaction())
            {
                // The where and orderby texts are inserted verbatim, so callers must pass valid
                // SQL and reference bound values as @p1, @p2 and so on.
                var whereString = String.IsNullOrEmpty(where)
                    ? string.Empty
                    : string.Format(" Where {0}", @where);

                var orderbyString = String.IsNullOrEmpty(orderby)
                    ? string.Empty
                    : string.Format(" Order By {0}", orderby);

                // For example, MaxRowNumber 10 and where "X=@p1" give "Select Top 10 * from
                // dbo.<table> Where X=@p1". The left outer joins still return rows whose CHG_USER
                // or REC_USER has no match, with a null name.
                var sqlString = isQueryControlFields
                    ? string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", MaxRowNumber == -1
                        ? string.Empty
                        : "Top " + MaxRowNumber.ToString(), dbTableName, whereString, orderbyString)
                    : string.Format("Select {0} * from dbo.{1}{2}{3}"
                        , MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString()
                        , dbTableName, whereString, orderbyString);


                using (var cmd = trm.Database.GetSqlStringCommand(sqlString))
                {
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;
                    // When a mapper is given, parameterValues must not be null, since it is
                    // enumerated; null elements are sent as DBNull.Value.
                    if (parameterMapper != null)
                        parameterMapper.AssignParameters(cmd, (from x in parameterValues select x == null ? DBNull.Value : x).ToArray());

                    using (var reader = new NullableDataReader(trm.Database.ExecuteReader(cmd)))
                    {
                        while (reader.Read())
                        {
                            var current = map.MapRow(reader);
                            // The callback runs before AcceptChanges, so values it sets, such as
                            // LbuserGroup, are accepted along with the loaded ones.
                            if (doForAll != null)
                                doForAll(current);

                            current.AcceptChanges();
                            result.Add(current);
                        }
                    }
                }
            }

            return result;
        }

        public CoreErrorInfo Save(GroupRightItem groupRightItem)
        {
            var list = new List<GroupRightItem>();
            list.Add(groupRightItem);
            // A single item is wrapped in a list so both overloads share one transaction path.
            return Save(list);
        }

        public CoreErrorInfo Save(IList<GroupRightItem> groupRights)
        {
            // Null means success; any exception from the save is caught and returned as a
            // CoreErrorInfo instead of being rethrown.
            CoreErrorInfo saveStatus = null;
            var provider = DataRepository.Provider;
            using (var trm = provider.CreateTransaction())
            {
                trm.BeginTransaction();

                try
                {
                    Save(trm, groupRights);
                    trm.Commit();
                }
                catch (Exception ex)
                {
                    // The rollback happens before the error info is built, so nothing from a
                    // failed batch stays committed.
                    trm.Rollback();
                    saveStatus = new CoreErrorInfo(ex);
                }
            }

            return saveStatus;
        }

        /// <summary>
        /// These internal overloads use a transaction the caller already opened; they neither
        /// commit nor catch, which lets group rights join a larger unit of work.
        /// </summary>
        internal void Save(TransactionManager trm, GroupRightItem groupRightItem)
        {
            var list = new List<GroupRightItem>();
            list.Add(groupRightItem);
            Save(trm, list);
        }

        internal void Save(TransactionManager trm, IList<GroupRightItem> groupRights)
        {
            // The three hook delegates are passed as no-ops.
            DataHelper.Save(trm, groupRights,
                (tm, p) => { }, (tm, p) => { }, (p) => { }, _CoreStartupInfo);
        }


        public int CountGroupRights(FilterQueryBuilder fqb)
        {
            return CountGroupRights(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        public int CountGroupRights(string where)
        {
            return CountGroupRights(where, null, null);
        }

        public int CountGroupRights(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            // -1 is only a starting value; ExecuteScalar either replaces it or throws.
            var result = -1;
            var provider = DataRepository.Provider;
            using (var trm = provider.CreateTransaction())
            {
                var whereString = string.IsNullOrEmpty(where)
                    ? string.Empty
                    : string.Format(" Where {0}", @where);

                // The filter sits inside a subquery whose table alias is _main, so where clauses
                // may refer to columns through that alias.
                const string sqlStringFormat =
                    "select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_";

                var sqlString = string.Format(sqlStringFormat
                    , dbTableName, whereString);

                using (var cmd = trm.Database.GetSqlStringCommand(sqlString))
                {
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;
                    // Here the check is on parameterValues, so whenever values are supplied the
                    // mapper must be non-null.
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(cmd, (from x in parameterValues select x == null ? DBNull.Value : x).ToArray());
                    }

                    // The scalar from count is cast straight to int.
                    result = (int) trm.Database.ExecuteScalar(cmd);
                }
            }

            return result;
        }
    }
}
