/*
 * Reads, counts and saves ConfiguratorAttributeValue rows in one database table through
 * DataRepository.Provider. Every select overload ends in the seven-argument
 * SelectConfiguratorAttributeValues. It builds the SQL text, binds parameters through an
 * IParameterMapper and maps each row to an entity. It then runs an optional per-entity callback
 * and calls AcceptChanges before adding the entity to the result. Table and column names come from
 * static fields that are worked out once from the entity type through DataHelper. The public Save
 * overloads run DataHelper.Save inside their own transaction and return a CoreErrorInfo instead of
 * throwing.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

using Microsoft.Practices.EnterpriseLibrary.Data;

#endregion

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator
{
    /// <summary>
    /// Database access always goes through the static DataRepository.Provider, not through anything
    /// passed to the constructor; the startup info is only handed on to DataHelper.Save.
    /// </summary>
    public class SqlConfiguratorAttributeValuesRepository : IConfiguratorAttributeValuesRepository
    {
        #region ################## Custom Member Variables(Public, Protected, Private) ##################
        /// <summary>
        /// Stays null when the parameterless constructor is used; the internal Save passes it to
        /// DataHelper.Save as it is.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo = null;

        #endregion
        #region ################## Custom methods
        public ConfiguratorAttributeValues LoadByAttributeID(Guid configuratorAttributeID)
        {
            return this.SelectConfiguratorAttributeValues(
                string.Format("{0}=@p1", dbFieldNameAttributeID),
                null,
                new OneParameterMapper(),
                new object[] { configuratorAttributeID },
                null);
        }
        #endregion
        #region              Constructed By Hand
        /// <summary>
        /// Leaves _CoreStartupInfo null, so later saves pass null on to DataHelper.Save.
        /// </summary>
        public SqlConfiguratorAttributeValuesRepository()
        { }

        public SqlConfiguratorAttributeValuesRepository(ICoreStartupInfo coreStartupInfo)
        {
            this._CoreStartupInfo = coreStartupInfo;
        }
        #endregion

        #region ################## Public Properties
        /// <summary>
        /// Returns the shared static provider, so every instance of this repository reports the
        /// same one.
        /// </summary>
        public ILeegooBuilderProvider CurrentProvider
        {
            get { return DataRepository.Provider; }
        }

        #endregion

        //Query methods by PK.
        #region public ConfiguratorAttributeValue LoadByPrimaryKey(Guid primaryKeyValue)
        /// <returns>Returns null if dose not exist any data.</returns>
        public ConfiguratorAttributeValue LoadByPrimaryKey(Guid primaryKeyValue)
        {            
            // The key column is qualified with the table name, so the same filter text works in
            // both SQL shapes built by the core select. Both shapes name the table without an
            // alias, and the control-fields shape also joins SYS_BENUTZER.
            string whereClause = string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey);

            ConfiguratorAttributeValues configuratorAttributeValues = 
                this.SelectConfiguratorAttributeValues(
                whereClause,
                null,
                new PrimaryKeyParameterMapper(),
                new object[] { primaryKeyValue },
                null);

            // SingleOrDefault returns null when no row matches and throws when more than one row
            // comes back.
            return configuratorAttributeValues.SingleOrDefault();
        }
        #endregion

        #region public ConfiguratorAttributeValue LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        /// <summary>
        /// Same lookup as the one-argument overload; passing true switches to the joined query that
        /// adds ModifierName and CreatorName and uses the matching row map.
        /// </summary>
        public ConfiguratorAttributeValue LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            string whereClause = string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey);

            ConfiguratorAttributeValues configuratorAttributeValues =
                this.SelectConfiguratorAttributeValues(
                whereClause,
                null,
                new PrimaryKeyParameterMapper(),
                new object[] { primaryKeyValue },
                null,
                isQueryControlFields);

            return (configuratorAttributeValues.SingleOrDefault());
        }
        #endregion

        //Select methods by filter.
        #region public ConfiguratorAttributeValues SelectConfiguratorAttributeValues(string where, string orderby, Action<ConfiguratorAttributeValue> doForAll)
        public ConfiguratorAttributeValues SelectConfiguratorAttributeValues(string where, string orderby, Action<ConfiguratorAttributeValue> doForAll)
        {
            // No mapper or values are passed, so no parameters are bound and the where text must
            // be complete on its own. The row limit becomes -1 (no limit) further down.
            ConfiguratorAttributeValues configuratorAttributeValues = SelectConfiguratorAttributeValues(where, orderby, null, null, doForAll);

            return configuratorAttributeValues;
        }
        #endregion
        #region public ConfiguratorAttributeValues SelectConfiguratorAttributeValues(string where, string orderby, Action<ConfiguratorAttributeValue> doForAll, bool isQueryControlFields)
        public ConfiguratorAttributeValues SelectConfiguratorAttributeValues(string where, string orderby, Action<ConfiguratorAttributeValue> doForAll, bool isQueryControlFields)
        {
            // Forwards with no parameters, so the where text must be complete on its own; the row
            // limit becomes -1 (no limit) further down.
            ConfiguratorAttributeValues configuratorAttributeValues = SelectConfiguratorAttributeValues(where, orderby, null, null, doForAll, isQueryControlFields);

            return (configuratorAttributeValues);
        }
        #endregion

        #region public ConfiguratorAttributeValues SelectConfiguratorAttributeValues(FilterQueryBuilder fqb, Action<ConfiguratorAttributeValue> doForAll, bool isQueryControlFields)
        public ConfiguratorAttributeValues SelectConfiguratorAttributeValues(FilterQueryBuilder fqb, Action<ConfiguratorAttributeValue> doForAll, bool isQueryControlFields)
        {
            // The unlimited flag maps to -1, which the core select turns into no TOP clause;
            // otherwise a MaxRowNumber of 50 becomes "Top 50".
            long maxRows = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;

            ConfiguratorAttributeValues configuratorAttributeValues =
                SelectConfiguratorAttributeValues(maxRows,
                fqb.WhereClause,
                fqb.OrderBy,
                fqb.ParamsMapper,
                fqb.ParamsValue,
                doForAll,
                isQueryControlFields);

            return (configuratorAttributeValues);
        }
        #endregion

        #region Select method

        #region public ConfiguratorAttributeValues SelectConfiguratorAttributeValues(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorAttributeValue> doForAll, bool isQueryControlFields)
        /// <summary>
        /// Select data from database by filters, sort by orderby, with parameterMapper and parameterValues, can control query data fields.
        /// </summary>
        /// <remarks>
        /// <example>This sample shows how to call the <see cref="SelectConfiguratorAttributeValues(string, string, IParameterMapper, object[], Action{ConfiguratorAttributeValue}, bool)"/> method.
        /// <code>
        /// string where="@p1 is null Or GROUP_ID = @p1";
        /// string orderby="CFG_ATTRVALUE";
        ///ConfiguratorAttributeValues customers = 
        /// SelectConfiguratorAttributeValues(where, orderby, new FiveParameterMapper(), new object[]{groupId, "rrr"}, null, true);
        /// </code>
        /// </example>
        /// </remarks>
        /// <param name="where"></param>
        /// <param name="orderby"></param>
        /// <param name="parameterMapper"></param>
        /// <param name="parameterValues"></param>
        /// <param name="doForAll">Action to do something to every resultant "ConfiguratorAttributeValue". "_main" can be used to specify query subject.</param>
        /// <param name="isQueryControlFields"></param>
        /// <returns></returns>
        public ConfiguratorAttributeValues SelectConfiguratorAttributeValues(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorAttributeValue> doForAll, bool isQueryControlFields)
        {
            // Passes -1 as the row limit, so every matching row is returned.
            return (SelectConfiguratorAttributeValues(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields));
        }
        #endregion

        #region public ConfiguratorAttributeValues SelectConfiguratorAttributeValues(FilterQueryBuilder fqb, Action<ConfiguratorAttributeValue> doForAll)
        public ConfiguratorAttributeValues SelectConfiguratorAttributeValues(FilterQueryBuilder fqb, Action<ConfiguratorAttributeValue> doForAll)
        {
            // Same row-limit mapping as the three-argument FilterQueryBuilder overload, but always
            // without the control-field joins.
            long maxRows = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;

            ConfiguratorAttributeValues configuratorAttributeValues = 
                SelectConfiguratorAttributeValues(maxRows, 
                fqb.WhereClause, 
                fqb.OrderBy, 
                fqb.ParamsMapper, 
                fqb.ParamsValue, 
                doForAll, false);

            return (configuratorAttributeValues);
        }
        #endregion

        #region public ConfiguratorAttributeValues SelectConfiguratorAttributeValues(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorAttributeValue> doForAll)
        /// <summary>
        /// Select data from database by filters, sort by orderby, with parameterMapper and parameterValues.
        /// </summary>
        /// <remarks>
        /// <example>This sample shows how to call the <see cref="SelectConfiguratorAttributeValues(string, string, IParameterMapper, object[], Action{ConfiguratorAttributeValue})"/> method.
        /// <code>
        /// string where="@p1 is null Or GROUP_ID = @p1";
        /// string orderby="CFG_ATTRVALUE";
        ///ConfiguratorAttributeValues customers = 
        /// SelectConfiguratorAttributeValues(where, orderby, new FiveParameterMapper(), new object[]{groupId, "rrr"}, null);
        /// </code>
        /// </example>
        /// </remarks>
        /// <param name="where"></param>
        /// <param name="orderby"></param>
        /// <param name="parameterMapper"></param>
        /// <param name="parameterValues"></param>
        /// <param name="doForAll">Action to do something to every resultant "ConfiguratorAttributeValue". "_main" can be used to specify query subject.</param>
        /// <returns></returns>
        public ConfiguratorAttributeValues SelectConfiguratorAttributeValues(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorAttributeValue> doForAll)
        {
            // Passes -1 and false, so all matching rows are read with the plain row map.
            return (SelectConfiguratorAttributeValues(-1, where, orderby, parameterMapper, parameterValues, doForAll, false));
        }
        #endregion

        #region public ConfiguratorAttributeValues SelectConfiguratorAttributeValues(long maxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorAttributeValue> doForAll, bool isQueryControlFields)
        /// <summary>
        /// Select data from database by filters, sort by orderby, with parameterMapper and parameterValues, can control query data fields.
        /// </summary>
        /// <remarks>
        /// <example>This sample shows how to call the <see cref="SelectConfiguratorAttributeValues(long, string, string, IParameterMapper, object[], Action{ConfiguratorAttributeValue}, bool)"/> method.
        /// <code>
        /// long maxRowNumber = 100;
        /// string where="@p1 is null Or GROUP_ID = @p1";
        /// string orderby="CFG_ATTRVALUE";
        ///ConfiguratorAttributeValues customers = 
        /// SelectConfiguratorAttributeValues(maxRowNumber, where, orderby, new FiveParameterMapper(), new object[]{groupId, "rrr"}, null, true);
        /// </code>
        /// </example>
        /// </remarks>
        /// <param name="MaxRowNumber">"-1" means no limit, select all eligible data.</param>
        /// <param name="where"></param>
        /// <param name="orderby"></param>
        /// <param name="parameterMapper"></param>
        /// <param name="parameterValues"></param>
        /// <param name="doForAll">Action to do something to every resultant "ConfiguratorAttributeValue". "_main" can be used to specify query subject.</param>
        /// <param name="isQueryControlFields"></param>
        /// <returns></returns>
        public ConfiguratorAttributeValues SelectConfiguratorAttributeValues(long MaxRowNumber, string where, string orderby,
            IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorAttributeValue> doForAll, bool isQueryControlFields)
        {
            // The control-field query returns the extra ModifierName and CreatorName columns, so
            // it needs GetFullMap1; the plain query uses GetFullMap.
            IRowMapper<ConfiguratorAttributeValue> rowMapper = null;
            if (isQueryControlFields == true)
                rowMapper = ConfiguratorAttributeValueHelper.GetFullMap1();
            else
                rowMapper = ConfiguratorAttributeValueHelper.GetFullMap();

            // Returned as is, so a query with no matching rows gives an empty collection, not
            // null.
            ConfiguratorAttributeValues configuratorAttributeValues = new ConfiguratorAttributeValues();

            LeegooBuilderProvider dal = DataRepository.Provider;

            // Unlike Save, no BeginTransaction is called here; the manager is used to reach its
            // Database for the command and reader.
            using (TransactionManager tm = dal.CreateTransaction())
            {
                // The where and orderby fragments are inserted into the SQL text exactly as given;
                // only values passed through the mapper become parameters.
                string whereStr = (string.IsNullOrEmpty(where) == true) ? string.Empty : string.Format(" Where {0}", where);
                string orderbyStr = (string.IsNullOrEmpty(orderby)) ? string.Empty : string.Format(" Order By {0}", orderby);

                // Only exactly -1 leaves out the TOP clause; any other value is written as it is,
                // for example 100 gives "Select Top 100 * from dbo.<table>".
                string topStr = (MaxRowNumber == -1) ? string.Empty : ("Top " + MaxRowNumber.ToString());

                // The control-field form joins SYS_BENUTZER twice: b on CHG_USER for ModifierName
                // and c on REC_USER for CreatorName. The joins are left outer, so rows without a
                // matching user still appear with null names.
                string sqlCmd = isQueryControlFields ?
             string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", topStr, dbTableName, whereStr, orderbyStr) :
             string.Format("Select {0} * from dbo.{1}{2}{3}", topStr, dbTableName, whereStr, orderbyStr);


                using (DbCommand dbCommand = tm.Database.GetSqlStringCommand(sqlCmd))
                {
                    // Uses the provider's default timeout rather than the command's own default.
                    dbCommand.CommandTimeout = dal.DefaultCommandTimeout;

                    // Null entries become DBNull.Value so they bind as SQL NULL, which makes
                    // filters like "@p1 is null Or GROUP_ID = @p1" work. parameterValues must not
                    // be null whenever a mapper is given.
                    if (parameterMapper != null)
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());

                    // The raw reader is wrapped in NullableDataReader, and the row mapper reads
                    // each row through that wrapper.
                    using (NullableDataReader reader = new NullableDataReader(tm.Database.ExecuteReader(dbCommand)))
                    {
                        while (reader.Read())
                        {
                            ConfiguratorAttributeValue entity = rowMapper.MapRow(reader);

                            // The callback sees each entity before AcceptChanges and before it is
                            // added to the result.
                            if (null != doForAll)
                                doForAll(entity);

                            // Runs after the callback, so any edits the callback made are accepted
                            // together with the loaded values.
                            entity.AcceptChanges();
                            configuratorAttributeValues.Add(entity);
                        }
                    }
                }
            }

            return (configuratorAttributeValues);
        }
        #endregion

        #endregion

        //Save method.
        #region public CoreErrorInfo Save(ConfiguratorAttributeValue configuratorAttributeValue)
        /// <summary>
        /// 保存ConfiguratorAttributeValue数据。
        /// </summary>
        /// <returns>如果SAVE失败则返回CoreErrorInfo的Error值，否则返回值为Null。</returns>
        public CoreErrorInfo Save(ConfiguratorAttributeValue configuratorAttributeValue)
        {
            // Wraps the single entity in a list so it is saved through the list overload in one
            // transaction.
            List<ConfiguratorAttributeValue> tmpConfiguratorAttributeValues = new List<ConfiguratorAttributeValue>();
            tmpConfiguratorAttributeValues.Add(configuratorAttributeValue);

            return (Save(tmpConfiguratorAttributeValues));
        }
        #endregion

        #region public CoreErrorInfo Save(IList<ConfiguratorAttributeValue> configuratorAttributeValues)
        /// <summary>
        /// Save ConfiguratorAttributeValues data.
        /// </summary>
        /// <returns>Returns CoreErrorInfo.Error if Save failed,others null.</returns>
        public CoreErrorInfo Save(IList<ConfiguratorAttributeValue> configuratorAttributeValues)
        {
            // Stays null on success; it only gets a value when the save throws.
            CoreErrorInfo re = null;

            using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
            {
                // Every entity in the list is saved in this one transaction. Any exception rolls
                // back all of them and is returned as a CoreErrorInfo instead of being rethrown.
                tm.BeginTransaction();

                try
                {
                    Save(tm, configuratorAttributeValues);

                    tm.Commit();
                }
                catch (Exception ex)
                {
                    tm.Rollback();
                    re = new CoreErrorInfo(ex);
                }
            }

            return (re);
        }
        #endregion

        #region internal void Save(TransactionManager trm, IList<ConfiguratorAttributeValue> configuratorAttributeValues)
        /// <summary>
        /// For callers that already hold a transaction: nothing here begins, commits or rolls back,
        /// so the caller keeps control of the outcome.
        /// </summary>
        internal void Save(TransactionManager trm, ConfiguratorAttributeValue configuratorAttributeValue)
        {
            List<ConfiguratorAttributeValue> tmpConfiguratorAttributeValues = new List<ConfiguratorAttributeValue>();
            tmpConfiguratorAttributeValues.Add(configuratorAttributeValue);

            this.Save(trm, tmpConfiguratorAttributeValues);
        }

        /// <summary>
        /// Save ConfiguratorAttributeValue within given transaction.
        /// </summary>
        internal void Save(TransactionManager trm, IList<ConfiguratorAttributeValue> configuratorAttributeValues)
        {
            // The three lambdas have empty bodies, so this repository adds nothing in those slots.
            // The startup info is passed along even when it is null.
            DataHelper.Save(trm, configuratorAttributeValues,
                 (tm, p) => { },
                (tm, p) => { },
                p => { }, _CoreStartupInfo);
        }
        #endregion

        #region public int CountConfiguratorAttributeValues(FilterQueryBuilder fqb)
        public int CountConfiguratorAttributeValues(FilterQueryBuilder fqb)
        {
            // Only the filter and its parameters are used; the builder's OrderBy and row limit
            // have no effect on a count.
            return this.CountConfiguratorAttributeValues(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }
        #endregion

        #region public int CountConfiguratorAttributeValues(string where)
        public int CountConfiguratorAttributeValues(string where)
        {
            // No parameters are bound, so the where text must be complete on its own.
            return this.CountConfiguratorAttributeValues(where, null, null);
        }
        #endregion

        #region public int CountConfiguratorAttributeValues(string where, IParameterMapper parameterMapper, object[] parameterValues)
        public int CountConfiguratorAttributeValues(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            // -1 is only a starting value; it is always replaced by the scalar result or lost when
            // the query throws.
            int result = -1;

            LeegooBuilderProvider dal = DataRepository.Provider;

            using (TransactionManager tm = dal.CreateTransaction())
            {
                string whereStr = (string.IsNullOrEmpty(where) == true) ? string.Empty : string.Format(" Where {0}", where);

                // The table is aliased _main, and the filtered select is wrapped as subquery _sq_,
                // so COUNT sees exactly the rows the where clause keeps.
                string sqlCmd = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereStr);

                using (DbCommand dbCommand = tm.Database.GetSqlStringCommand(sqlCmd))
                {
                    dbCommand.CommandTimeout = dal.DefaultCommandTimeout;

                    // This checks the values rather than the mapper, unlike the select, so a
                    // mapper must be given whenever values are. Null values are bound as
                    // DBNull.Value.
                    if (parameterValues != null)
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());

                    // The scalar is cast directly to int, which matches what COUNT returns on SQL
                    // Server.
                    result = (int)tm.Database.ExecuteScalar(dbCommand);
                }
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Resolved once at type initialization from the entity's property metadata and used
        /// unqualified in LoadByAttributeID.
        /// </summary>
        private static readonly string dbFieldNameAttributeID = DataHelper.GetFieldName(typeof(ConfiguratorAttributeValue), "ConfiguratorAttributeID");
        /// <summary>
        /// Single() requires ConfiguratorAttributeValue to have exactly one key property; with none
        /// or several, type initialization throws and the repository cannot be used.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ConfiguratorAttributeValue), DataHelper.KeyPropertiesCache(typeof(ConfiguratorAttributeValue)).Single().Name);
        /// <summary>
        /// Used with the dbo. prefix in every select and count, and as the qualifier for the
        /// primary-key filter.
        /// </summary>
        private static string dbTableName = DataHelper.GetTableName(typeof(ConfiguratorAttributeValue));
    }
}
