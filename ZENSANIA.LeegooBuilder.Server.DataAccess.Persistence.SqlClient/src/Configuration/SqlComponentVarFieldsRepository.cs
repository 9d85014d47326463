/*
 * Loads, counts and saves ComponentVarField rows through the shared DataRepository.Provider. The
 * many SelectComponentVarFields and LoadByPrimaryKey overloads all end in the seven-argument
 * SelectComponentVarFields, which builds SQL text, binds values, maps each row, runs an optional
 * callback and collects the results. Counting wraps the same kind of filtered select in a COUNT
 * subquery. The public Save overloads open and commit their own transaction and report failures as
 * a CoreErrorInfo. The internal ones run inside a transaction the caller already holds. The table
 * and key column names are static, computed once per type, and shared by every instance.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Configuration;
using System.Collections.Generic;

using Microsoft.Practices.EnterpriseLibrary.Data;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using NullableReader = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration
{
    public class SqlComponentVarFieldsRepository : IComponentVarFieldsRepository
    {
        /// <summary>
        /// Resolved once from the ComponentVarField mapping metadata and inserted into SQL text as
        /// written, after "dbo.".
        /// </summary>
        static string dbTableName = DataHelper.GetTableName(typeof(ComponentVarField));
        /// <summary>
        /// Single() requires ComponentVarField to have exactly one key property; otherwise the
        /// static initializer throws and the class cannot be used at all.
        /// </summary>
        static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ComponentVarField), DataHelper.KeyPropertiesCache(typeof(ComponentVarField)).Single().Name);

        /// <summary>
        /// Set only by the second constructor; with the parameterless one it stays null and is
        /// passed on to DataHelper.Save as null.
        /// </summary>
        ICoreStartupInfo _CoreStartupInfo;

        public SqlComponentVarFieldsRepository() : base() 
        {
        }

        public SqlComponentVarFieldsRepository(ICoreStartupInfo coreStartupInfo) : base()
        {
            _CoreStartupInfo = coreStartupInfo;
        }

        #region Data Access

        /// <summary>
        /// Returns current data provider.
        /// </summary>
        /// <returns>Returns current data provider.</returns>
        public ILeegooBuilderProvider CurrentProvider
        {
            // Returns the same static provider that the query and save methods use directly.
            get { return DataRepository.Provider; }
        }

        /// <summary>
        /// Loads the <see cref="ComponentVarField"/> object by its primary key.
        /// </summary>
        /// <param name="primaryKeyValue">Primary key value to load.</param>
        /// <returns>If found in db - persistent object. Otherwise <c>null</c>.</returns>
        public ComponentVarField LoadByPrimaryKey(global::System.Guid primaryKeyValue)
        {
            // Builds "<table>.<keycolumn>=@p1" and binds the Guid through
            // PrimaryKeyParameterMapper; SingleOrDefault gives null for no row and throws if
            // several rows match.
            return SelectComponentVarFields(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
        }

        public ComponentVarFields SelectComponentVarFields(String where, String orderby, Action<ComponentVarField> doForAll)
        {
            // No parameter mapper is given, so the where text must be complete SQL with no
            // placeholders; all rows are loaded with the plain map.
            return SelectComponentVarFields(where, orderby, null, null, doForAll);
        }

        public ComponentVarField LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields)
        {
            // As the overload above, but true for isQueryControlFields adds the modifier and
            // creator user names.
            return SelectComponentVarFields(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }

        public ComponentVarFields SelectComponentVarFields(String where, String orderby, Action<ComponentVarField> doForAll, bool isQueryControlFields)
        {
            return SelectComponentVarFields(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        public ComponentVarFields SelectComponentVarFields(FilterQueryBuilder fqb, Action<ComponentVarField> doForAll, bool isQueryControlFields)
        {
            // -1 is the marker for "no Top clause"; for example MaxRowNumber 50 yields "Select Top
            // 50 ...".
            long loadRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;

            return SelectComponentVarFields(loadRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        public ComponentVarFields SelectComponentVarFields(String where, String orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ComponentVarField> doForAll, bool isQueryControlFields)
        {
            return SelectComponentVarFields(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public ComponentVarFields SelectComponentVarFields(FilterQueryBuilder fqb, Action<ComponentVarField> doForAll)
        {
            long loadRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;

            // Always uses the plain select without user-name joins.
            return SelectComponentVarFields(loadRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        public ComponentVarFields SelectComponentVarFields(String where, String orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ComponentVarField> doForAll)
        {
            return SelectComponentVarFields(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        public ComponentVarFields SelectComponentVarFields(long MaxRowNumber, String where, String orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ComponentVarField> doForAll, bool isQueryControlFields)
        {
            // The map must match the select shape: GetFullMap1 goes with the joined query that
            // adds ModifierName and CreatorName, GetFullMap with the plain "*" query.
            IRowMapper<ComponentVarField> map = isQueryControlFields ? ComponentVarFieldHelper.GetFullMap1() : ComponentVarFieldHelper.GetFullMap();
            ComponentVarFields outList = new ComponentVarFields();

            #region Generated Code

            // Create local instance of provider 
            LeegooBuilderProvider provider = DataRepository.Provider;

            // BeginTransaction is not called here, unlike in Save; the manager is used to reach
            // its Database.
            using (TransactionManager trm = provider.CreateTransaction())
            {
                // where and orderby are pasted into the statement as raw SQL text; only values
                // passed through parameterMapper are bound as parameters.
                string whereString = String.IsNullOrEmpty(where) ? String.Empty : String.Format(" Where {0}", where);
                string orderbyString = String.IsNullOrEmpty(orderby) ? String.Empty : String.Format(" Order By {0}", orderby);

                // Example: MaxRowNumber 10 and where "X=@p1" on the plain path give "Select Top 10
                // * from dbo.<table> Where X=@p1". The joined form left-joins SYS_BENUTZER twice,
                // on CHG_USER and REC_USER, so rows without a matching user are still returned
                // with null names.
                string sql = isQueryControlFields
                    ? string.Format("Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER\r\n    \t\t   \t\tLeft Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", MaxRowNumber == -1 ? String.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereString, orderbyString)
                    : string.Format("Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? String.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereString, orderbyString);

                using (DbCommand dbCmd = trm.Database.GetSqlStringCommand(sql))
                {
                    // The provider's default timeout applies to every select.
                    dbCmd.CommandTimeout = provider.DefaultCommandTimeout;

                    // When a mapper is given, parameterValues must not be null; null entries
                    // become DBNull.Value so the database receives SQL NULL.
                    if (parameterMapper != null)
                        parameterMapper.AssignParameters(dbCmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());

                    // The using disposes the reader before the command and transaction manager are
                    // disposed.
                    using (NullableReader.NullableDataReader dataReader = new NullableReader.NullableDataReader(trm.Database.ExecuteReader(dbCmd)))
                        while (dataReader.Read())
                        {
                            ComponentVarField c = map.MapRow(dataReader);

                            // The callback runs before AcceptChanges, so any edits it makes become
                            // part of the loaded state rather than pending changes.
                            if (doForAll != null)
                                doForAll(c);

                            c.AcceptChanges();

                            outList.Add(c);
                        }
                }
            }

            #endregion

            return outList;
        }

        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo Save(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ComponentVarField componentVarField)
        {
            List<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ComponentVarField> list = new List<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ComponentVarField>();
            list.Add(componentVarField);

            // Wraps the single object in a one-item list so all saving goes through the list
            // overload.
            return Save(list);
        }

        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo Save(IList<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ComponentVarField> componentVarFields)
        {
            // Stays null on success, so a null return means the save committed.
            ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo errInfo = null;

            using (TransactionManager trm = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider.CreateTransaction())
            {
                // The whole list is saved in one explicit transaction: either every item commits
                // or none does.
                trm.BeginTransaction();

                try
                {
                    Save(trm, componentVarFields);
                    trm.Commit();
                }

                catch (Exception ex)
                {
                    // Exceptions are rolled back and returned, not rethrown; callers must check
                    // the returned CoreErrorInfo to detect failure.
                    trm.Rollback();
                    errInfo = new CoreErrorInfo(ex);
                }
            }

            return errInfo;
        }

        /// <summary>
        /// The internal overloads use the caller's transaction and never commit or roll back; the
        /// caller owns its outcome.
        /// </summary>
        internal void Save(TransactionManager trm, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ComponentVarField componentVarField)
        {
            List<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ComponentVarField> list = new List<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ComponentVarField>();
            list.Add(componentVarField);

            Save(trm, list);
        }

        internal void Save(TransactionManager trm, IList<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ComponentVarField> componentVarFields)
        {
            // The three lambdas passed to DataHelper.Save are empty, so no extra per-item steps
            // run here.
            DataHelper.Save(trm, componentVarFields, (tm, p) => { }, (tm, p) => { }, p => { }, _CoreStartupInfo);
        }

        public int CountComponentVarFields(FilterQueryBuilder fqb)
        {
            return CountComponentVarFields(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        public int CountComponentVarFields(String where)
        {
            return CountComponentVarFields(where, null, null);
        }

        public int CountComponentVarFields(String where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            // The -1 is replaced by the ExecuteScalar result whenever the query succeeds.
            int outCount = -1;

            #region Generated Code

            // Create local instance of provider
            LeegooBuilderProvider provider = DataRepository.Provider;

            using (TransactionManager trm = provider.CreateTransaction())
            {
                string whereString = String.IsNullOrEmpty(where) ? String.Empty : String.Format(" Where {0}", where);

                // Example: where "A=1" gives "select count(0) from (Select * from dbo.<table> as
                // _main Where A=1) as _sq_"; column references in where may be qualified with the
                // alias _main.
                string sql = String.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_"
                    , dbTableName, whereString);

                using (DbCommand dbCmd = trm.Database.GetSqlStringCommand(sql))
                {
                    dbCmd.CommandTimeout = provider.DefaultCommandTimeout;

                    // The test is on parameterValues, not on the mapper, so a mapper must be
                    // supplied whenever values are; CountComponentVarFields(where) passes both as
                    // null and binds nothing.
                    if (parameterValues != null)
                        parameterMapper.AssignParameters(dbCmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());

                    // COUNT returns an int in SQL Server, which the cast expects.
                    outCount = (int)trm.Database.ExecuteScalar(dbCmd);
                }
            }

            #endregion

            return outCount;
        }

        #endregion
    }
}
