/*
 * Reads and writes StammMaterialDataItem rows in the dbo table that the item type's mapping names,
 * through the shared DataRepository.Provider. Every select overload ends in the one taking
 * MaxRowNumber, which pastes the caller's where and order-by text into SQL, binds values through
 * an IParameterMapper, maps each row, and turns columns that match no item property into
 * CalculationFields. Saving runs DataHelper.Save with before and after hooks that pass those
 * calculation fields first as custom insert parameters and then to DataSystemHelper.Save. Counting
 * wraps the same kind of where clause in a count subquery.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using System.Collections;
using Z.ExtensionMethods;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements {
    public class SqlStammMaterialDataRepository : IStammMaterialDataRepository {

        /// <summary>
        /// Column and table names are resolved once per type from the StammMaterialDataItem
        /// mapping, so every query in this class uses the same names.
        /// </summary>
        private static string dbFieldNameInternalElementID = DataHelper.GetFieldName(typeof(StammMaterialDataItem), "InternalElementID");
        private static string dbFieldNameSequentialNumber = DataHelper.GetFieldName(typeof(StammMaterialDataItem), "SequentialNumber");
        /// <summary>
        /// Single() requires exactly one key property on the item type; with zero or several, it
        /// throws while the static fields are being set up.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(StammMaterialDataItem), DataHelper.KeyPropertiesCache(typeof(StammMaterialDataItem)).Single().Name);
        private static string dbTableName = DataHelper.GetTableName(typeof(StammMaterialDataItem));

        /// <summary>
        /// Stays null when the parameterless constructor is used; it is passed on to both
        /// DataHelper.Save and DataSystemHelper.Save.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;

        public StammMaterialData LoadByElementID(Guid internalElementID) {
            return this.SelectStammMaterialData(
                dbFieldNameInternalElementID + "=@p1",
                dbFieldNameSequentialNumber,
                new OneParameterMapper(),
                new object[] { internalElementID },
                null);
        }

        public SqlStammMaterialDataRepository() {
        }

        public SqlStammMaterialDataRepository(ICoreStartupInfo coreStartupInfo) {
            this._CoreStartupInfo = coreStartupInfo;
        }
        /// <summary>
        /// Always returns the shared static provider, not anything given to a constructor.
        /// </summary>
        public ILeegooBuilderProvider CurrentProvider { get { return DataRepository.Provider; } }

        /// <summary>
        /// The key column is qualified with the table name so the filter stays unambiguous when the
        /// joined query adds SYS_BENUTZER columns; SingleOrDefault gives null when no row matches.
        /// </summary>
        public StammMaterialDataItem LoadByPrimaryKey(Guid primaryKeyValue) {
            return SelectStammMaterialData(
                           $@"{dbTableName}.{dbFieldNamePrimaryKey}=@p1",
                           null,
                           new PrimaryKeyParameterMapper(),
                           new object[] { primaryKeyValue },
                           null).SingleOrDefault();

        }
        /// <summary>
        /// No parameter mapper is passed, so the where text must be complete SQL with no @
        /// parameters; there is no row limit.
        /// </summary>
        public StammMaterialData SelectStammMaterialData(string @where, string orderby, Action<StammMaterialDataItem> doForAll) {
            return SelectStammMaterialData(
                           @where,
                           orderby,
                           null,
                           null,
                           doForAll);
        }

        /// <summary>
        /// With isQueryControlFields true, the query joins the user table and the item also gets
        /// creator and modifier names.
        /// </summary>
        public StammMaterialDataItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields) {
            return SelectStammMaterialData(
                           $@"{dbTableName}.{dbFieldNamePrimaryKey}=@p1",
                           null,
                           new PrimaryKeyParameterMapper(),
                           new object[] { primaryKeyValue },
                           null,
                           isQueryControlFields).SingleOrDefault();

        }
        public StammMaterialData SelectStammMaterialData(string @where, string orderby, Action<StammMaterialDataItem> doForAll, bool isQueryControlFields) {
            return SelectStammMaterialData(
                           @where,
                           orderby,
                           null,
                           null,
                           doForAll,
                           isQueryControlFields);
        }
        /// <summary>
        /// -1 is the value that makes the main overload leave out the TOP clause.
        /// </summary>
        public StammMaterialData SelectStammMaterialData(FilterQueryBuilder fqb, Action<StammMaterialDataItem> doForAll, bool isQueryControlFields) {
            var cnt = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectStammMaterialData(
                           cnt,
                           fqb.WhereClause,
                           fqb.OrderBy,
                           fqb.ParamsMapper,
                           fqb.ParamsValue,
                           doForAll,
                           isQueryControlFields);
        }
        /// <summary>
        /// Passes -1 as MaxRowNumber, so every matching row is returned.
        /// </summary>
        public StammMaterialData SelectStammMaterialData(string @where, string orderby,
                                                                  IParameterMapper parameterMapper,
                                                                  object[] parameterValues,
                                                                  Action<StammMaterialDataItem> doForAll, bool isQueryControlFields) {
            return SelectStammMaterialData(-1,
                @where,
                orderby,
                parameterMapper,
                parameterValues,
                doForAll,
                isQueryControlFields);
        }
        public StammMaterialData SelectStammMaterialData(FilterQueryBuilder fqb, Action<StammMaterialDataItem> doForAll) {
            var cnt = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectStammMaterialData(
                           cnt,
                           fqb.WhereClause,
                           fqb.OrderBy,
                           fqb.ParamsMapper,
                           fqb.ParamsValue,
                           doForAll,
                           false);
        }
        public StammMaterialData SelectStammMaterialData(string @where, string orderby,
                                                                  IParameterMapper parameterMapper,
                                                                  object[] parameterValues,
                                                                  Action<StammMaterialDataItem> doForAll) {
            return SelectStammMaterialData(-1,
                @where,
                orderby,
                parameterMapper,
                parameterValues,
                doForAll,
                false);
        }

        /// <summary>
        /// Shared worker for all reads; rows come back in the order of the ORDER BY, or in whatever
        /// order the database gives when there is none.
        /// </summary>
        public StammMaterialData SelectStammMaterialData(long MaxRowNumber, string @where, string orderby,
                                                                  IParameterMapper parameterMapper,
                                                                  object[] parameterValues,
                                                                  Action<StammMaterialDataItem> doForAll, bool isQueryControlFields) {
            // The mapper that includes creator and modifier names is used only with the joined
            // query, which selects those columns.
            var map = isQueryControlFields ? StammMaterialDataItemHelper.GetFullMap1() : StammMaterialDataItemHelper.GetFullMap();
            var entityList = new StammMaterialData();
            var provider = DataRepository.Provider;
            using (var tran = provider.CreateTransaction()) {
                // check and assign where
                string whereClause = string.IsNullOrEmpty(where) ? String.Empty : $" Where {where}";
                // Where and order-by strings go into the SQL unchanged; only values handed to the
                // parameter mapper are sent as parameters. For example, where "X=@p1" and orderby
                // "Y" give " Where X=@p1 Order By Y".
                string orderbyClause = string.IsNullOrEmpty(orderby) ? String.Empty : $" Order By {orderby}";

                // With MaxRowNumber 50 this gives "Select Top 50 * from dbo.T..."; with -1 the TOP
                // part is empty. The control-field variant left-joins the user table twice, as b
                // on CHG_USER and c on REC_USER, so items without a matching user still come back,
                // with null names.
                string sql = isQueryControlFields ?
                    $@"Select {(MaxRowNumber == -1 ? String.Empty : "Top " + MaxRowNumber.ToString())} {dbTableName}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{dbTableName} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={dbTableName}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={dbTableName}.REC_USER {whereClause}{orderbyClause}" :
                $@"Select {(MaxRowNumber == -1 ? String.Empty : "Top " + MaxRowNumber.ToString())} * from dbo.{dbTableName}{whereClause}{orderbyClause}";
                //see: https://docs.microsoft.com/en-us/aspnet/aspnet/overview/data-access/advanced-data-access-scenarios-with-the-enterprise-library-30-data-access/other-scenarios
                using (var cmd = tran.Database.GetSqlStringCommand(sql)) {
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;
                    // Null values become DBNull.Value so that they are sent as SQL NULL. With no
                    // mapper nothing is bound; a mapper given with null values makes Select throw.
                    parameterMapper?.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());

                    using (var reader = new NullableDataReader(tran.Database.ExecuteReader(cmd))) {
                        while (reader.Read()) {
                            // Order per row: map the fixed fields, collect the extra columns, run
                            // the callback, accept changes, add to the list. The callback
                            // therefore already sees the calculation fields, and AcceptChanges
                            // runs after its edits.
                            var entity = map.MapRow(reader);
                            AfterMapRow(entity, reader);
                            doForAll?.Invoke(entity);
                            entity.AcceptChanges();
                            entityList.Add(entity);
                        }
                    }
                }
            }
            return entityList;
        }
        /// <summary>
        /// Each result column whose name is not one of the item's database fields becomes a
        /// CalculationField. Its type comes from the SQL type name and from AllowDBNull in schema
        /// row i, which describes column ordinal i.
        /// </summary>
        private void AfterMapRow(StammMaterialDataItem stammMaterialDataItem, NullableDataReader reader) {
            var cflds = StammMaterialDataItemHelper.GetStammMaterialDataItemDatabaseFields();
            var dt = reader.GetSchemaTable();
            for (int i = 0; i < reader.FieldCount; i++) {
                var colName = reader.GetName(i);
                if (!cflds.TryGetValue(colName, out _)) {
                    var isNullable = dt.Rows[i].Field<bool>("AllowDBNull");
                    var cf = new CalculationField(colName, FieldDataTypeHelper.GetFieldDataType(reader.GetDataTypeName(i), isNullable), reader.GetNullableValue(i));
                    stammMaterialDataItem.CalculationFields.Add(colName, cf);
                }
            }
        }

        /// <summary>
        /// Wraps the single item in a list so that it shares the list path and its own transaction.
        /// </summary>
        public CoreErrorInfo Save(StammMaterialDataItem stammMaterialDataItem) {
            var lst = new List<StammMaterialDataItem>();
            lst.Add(stammMaterialDataItem);
            return this.Save(lst);
        }
        /// <summary>
        /// Returns null on success. On any exception the transaction is rolled back and the
        /// exception comes back wrapped in a CoreErrorInfo instead of being thrown.
        /// </summary>
        public CoreErrorInfo Save(IList<StammMaterialDataItem> stammMaterialData) {
            CoreErrorInfo result = null;

            using (var trm = DataRepository.Provider.CreateTransaction()) {
                trm.BeginTransaction();
                try {
                    this.Save(trm, stammMaterialData);
                    trm.Commit();
                }
                catch (Exception e) {
                    trm.Rollback();
                    result = new CoreErrorInfo(e);
                }
            }
            return result;
        }
        /// <summary>
        /// Uses the caller's transaction manager and neither commits nor rolls back; the caller
        /// does that.
        /// </summary>
        internal void Save(TransactionManager trm, StammMaterialDataItem stammMaterialDataItem) {
            var lst = new List<StammMaterialDataItem>();
            lst.Add(stammMaterialDataItem);
            this.Save(trm, lst);
        }
        /// <summary>
        /// DataHelper.Save calls the before and after hooks for items; the third delegate does
        /// nothing.
        /// </summary>
        internal void Save(TransactionManager trm, IList<StammMaterialDataItem> stammMaterialData) {
            DataHelper.Save(trm,
                         stammMaterialData,
                         (tm, p) => {
                             this.BeforeSave(tm, p);
                         },
                         (tm, p) => {
                             this.AfterSave(tm, p);
                         },
                         p => { },
                         _CoreStartupInfo);
         }
        /// <summary>
        /// Only newly added items get their calculation field values turned into custom insert
        /// parameters; other states are left as they are.
        /// </summary>
        private void BeforeSave(TransactionManager tm, StammMaterialDataItem stammMaterialDataItem) {
            if (stammMaterialDataItem.State() == ObjectState.Added) {
                stammMaterialDataItem.CustomSqlInsertParams = DataSystemHelper.GetCustomParams(stammMaterialDataItem, stammMaterialDataItem.CalculationFields.Values);
            }
        }
        private void AfterSave(TransactionManager tm, StammMaterialDataItem stammMaterialDataItem) {
            // The insert parameters are cleared once the save is done so that they don't carry
            // over into a later save of the same item.
            stammMaterialDataItem.CustomSqlInsertParams = null;

            // Calculation fields are written in the same transaction as the item, so a failure
            // here rolls back both in the public Save.
            DataSystemHelper.Save(tm, stammMaterialDataItem, stammMaterialDataItem.CalculationFields.Values, _CoreStartupInfo);
        }

        public int CountStammMaterialData(FilterQueryBuilder fqb) {
            return this.CountStammMaterialData(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        public int CountStammMaterialData(string @where) {
            return this.CountStammMaterialData(@where, null, null);
        }
        /// <summary>
        /// Gives the number of rows matching the where text. A database error is thrown to the
        /// caller, not turned into a return value.
        /// </summary>
        public int CountStammMaterialData(string @where,
                                                          IParameterMapper parameterMapper,
                                                          object[] parameterValues) {

            int result = -1;
            var provider = DataRepository.Provider;
            using (var tran = provider.CreateTransaction()) {
                // check and assign where
                string whereClause = string.IsNullOrEmpty(where) ? String.Empty : $" Where {@where}";

                // The table has the alias _main, so a where clause must use bare column names or
                // _main, not the table name. For example, "PASSIV=0" gives "select count(0) from
                // (Select * from dbo.T as _main Where PASSIV=0) as _sq_".
                string sql = $@"select count(0) from (Select * from dbo.{dbTableName} as _main{whereClause}) as _sq_";
                //see: https://docs.microsoft.com/en-us/aspnet/aspnet/overview/data-access/advanced-data-access-scenarios-with-the-enterprise-library-30-data-access/other-scenarios
                using (var cmd = tran.Database.GetSqlStringCommand(sql)) {
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;
                    // Parameters are bound only when values are given, and then a mapper must be
                    // given too.
                    if (parameterValues != null) {
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }
                    // COUNT returns an int in SQL Server, which this cast needs.
                    result = (int)tran.Database.ExecuteScalar(cmd);
                }
            }
            return result;
        }
    }
}
