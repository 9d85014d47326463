/*
 * Reads, counts and saves the rows of one configuration-calculation table and turns each row into
 * a ConfigCalculationDataItem. Every query overload ends in the seven-argument
 * SelectConfigCalculationData. That method builds a SELECT with an optional TOP, WHERE and ORDER
 * BY, and can join the user table for creator and modifier names. Each row is mapped, its unmapped
 * columns are collected as CalculationFields, and it is passed to the optional callback and
 * accepted. Saves run through DataHelper.Save with BeforeSave and AfterSave hooks, which write
 * those extra fields in the same transaction. Table and column names are read once from the item
 * type's metadata.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration
{
    /// <summary>
    /// 配置数据的访问类。
    /// @ConfigType/ConfigCode=ConfigCalculationData/ConfigCalculationData
    /// @SqlConfigEntityRepository
    /// </summary>
    public class SqlConfigCalculationDataRepository : IConfigCalculationDataRepository
    {
        #region Constructor

        public SqlConfigCalculationDataRepository()
        {

        }

        public SqlConfigCalculationDataRepository(ICoreStartupInfo coreStartupInfo)
        {
            // The parameterless constructor leaves this null, and that null is what both Save
            // paths then pass to DataHelper.Save and DataSystemHelper.Save.
            _CoreStartupInfo= coreStartupInfo;
        }


        #endregion Constructor

        #region Fields
        private ICoreStartupInfo _CoreStartupInfo;

        /// <summary>
        /// These names are resolved once, when the type is first used, from the mapping metadata of
        /// ConfigCalculationDataItem. They are then shared by all instances when the SQL text is
        /// built.
        /// </summary>
        private static string dbFieldNameComponentID = DataHelper.GetFieldName(typeof(ConfigCalculationDataItem), "ComponentID");
        /// <summary>
        /// Single() demands exactly one key property on the item type; with none or several, type
        /// initialization throws.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ConfigCalculationDataItem), DataHelper.KeyPropertiesCache(typeof(ConfigCalculationDataItem)).Single().Name);
        private static string dbTableName = DataHelper.GetTableName(typeof(ConfigCalculationDataItem));
        #endregion Fields

        #region Properties
        /// <summary>
        /// 使用与此持久层对象相关的数据库提供商。
        /// </summary>
        public ILeegooBuilderProvider CurrentProvider
        {
            // This is the same shared DataRepository.Provider that every query and save in this
            // class uses directly.
            get { return DataRepository.Provider; }
        }
        #endregion Properties


        public ConfigCalculationDataItem LoadByComponentID(Guid ComponentID)
        {
            // The single value is bound to @p1 by OneParameterMapper. SingleOrDefault returns null
            // when nothing matches and throws if more than one row has this ComponentID.
            return SelectConfigCalculationData(
                string.Format("{0}=@p1", dbFieldNameComponentID), null,
                    new OneParameterMapper(),
                    new object[] { ComponentID },
                    null
                ).SingleOrDefault(); ;
        }





        /// <summary>
        /// Loads a ConfigCalculationDataItem object from the database using the given ConfigCalculationDataItem
        /// </summary>
        /// <returns>A ConfigCalculationDataItem object.</returns> 
        public ConfigCalculationDataItem LoadByPrimaryKey(Guid primaryKeyValue)
        {
            // The key column is qualified with the table name, the same form the joined
            // control-fields query needs.
            return SelectConfigCalculationData(
                    string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null,
                    new PrimaryKeyParameterMapper(),
                    new object[] { primaryKeyValue },
                    null
                ).SingleOrDefault();
        }

        /// <summary>
        /// □既得数据功能。
        /// </summary>
        /// <param name="where">条件</param>
        /// <param name="orderby">排序</param>
        /// <param name="doForAll">单条数据处理方法</param>
        /// <returns></returns>
        public ConfigCalculationData SelectConfigCalculationData(string where, string orderby, Action<ConfigCalculationDataItem> doForAll)
        {
            // No mapper or values are passed, so the where text cannot use @-parameters and must
            // hold literal conditions.
            return SelectConfigCalculationData(where, orderby, null, null, doForAll);
        }

        /// <summary>
        /// Loads a ConfigCalculationDataItem object from the database using the given ConfigCalculationDataItem
        /// </summary>
        /// <returns>A ConfigCalculationDataItem object.</returns> 
        public ConfigCalculationDataItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            // With isQueryControlFields true the query joins SYS_BENUTZER twice. Qualifying the
            // key column keeps the condition unambiguous should the joined table share its name.
            return SelectConfigCalculationData(
                    string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null,
                    new PrimaryKeyParameterMapper(),
                    new object[] { primaryKeyValue },
                    null,
                    isQueryControlFields
                ).SingleOrDefault();
        }

        
        /// <summary>
        /// 检索配置计算数据。
        /// </summary>
        /// <param name="where">Sql的附加条件。形式：“column_name calculation ?”。</param>
        /// <param name="orderby">Sql的排序条件。形式：“order by column_name ASC”。</param>
        /// <param name="doForAll">对所有项进行附加处理；用于减少数据的多次额外取得。</param>
        /// <param name="isQueryControlFields">True：同时取得控制字段的名称，比如创建者和修改者的名称；False：取得所有数据库字段。</param>
        /// <returns>配置计算数据。</returns>
        public ConfigCalculationData SelectConfigCalculationData(string where, string orderby, Action<ConfigCalculationDataItem> doForAll, bool isQueryControlFields)
        {
            return SelectConfigCalculationData(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// 检索配置计算数据。
        /// </summary>
        /// <param name="fqb">Sql附加条件规定了类。</param>
        /// <param name="doForAll">对所有项进行附加处理；用于减少数据的多次额外取得。</param>
        /// <param name="isQueryControlFields">True：同时取得控制字段的名称，比如创建者和修改者的名称；False：取得所有数据库字段。</param>
        /// <returns>配置计算数据。</returns>
        public ConfigCalculationData SelectConfigCalculationData(FilterQueryBuilder fqb, Action<ConfigCalculationDataItem> doForAll, bool isQueryControlFields)
        {
            // An unlimited builder becomes -1, the sentinel that leaves out TOP. A limit of 50
            // instead yields "Select Top 50 ...".
            long MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectConfigCalculationData(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        
        /// <summary>
        /// 检索配置计算数据。
        /// </summary>
        /// <param name="where">Sql的附加条件。形式：“column_name calculation ?”。</param>
        /// <param name="orderby">Sql的排序条件。形式：“order by column_name ASC”。</param>
        /// <param name="parameterMapper">类型映射。</param>
        /// <param name="parameterValues">参数类型。</param>
        /// <param name="doForAll">对所有项进行附加处理；用于减少数据的多次额外取得。</param>
        /// <param name="isQueryControlFields">True：同时取得控制字段的名称，比如创建者和修改者的名称；False：取得所有数据库字段。</param>
        /// <returns>配置计算数据。</returns>
        public ConfigCalculationData SelectConfigCalculationData(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfigCalculationDataItem> doForAll, bool isQueryControlFields)
        {
            return SelectConfigCalculationData(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// □既得数据功能。
        /// </summary>
        /// <param name="fqb">FilterQueryBuilderファイナル的类。</param>
        /// <param name="doForAll">单条数据处理方法</param>
        /// <returns></returns>
        public ConfigCalculationData SelectConfigCalculationData(FilterQueryBuilder fqb, Action<ConfigCalculationDataItem> doForAll)
        {
            long MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            // This is the same translation as the overload above, but it always runs the plain
            // query without the user-name joins.
            return SelectConfigCalculationData(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        
        /// <summary>
        /// □既得数据功能。
        /// </summary>
        /// <param name="where">條件</param>
        /// <param name="orderby">排序</param>
        /// <param name="parameterMapper">类型映射</param>
        /// <param name="parameterValues">参数类型</param>
        /// <param name="doForAll">对所有项进行附加处理</param>
        /// <returns></returns>
        public ConfigCalculationData SelectConfigCalculationData(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfigCalculationDataItem> doForAll)
        {
            return SelectConfigCalculationData(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        /// <summary>
        /// 检索配置计算数据。
        /// </summary>
        /// <param name="MaxRowNumber">限制返回的行数(为-1无限制)。</param>
        /// <param name="where">Sql的附加条件。形式：“column_name calculation ?”。</param>
        /// <param name="orderby">Sql的排序条件。形式：“order by column_name ASC”。</param>
        /// <param name="parameterMapper">类型映射。</param>
        /// <param name="parameterValues">参数类型。</param>
        /// <param name="doForAll">对所有项进行附加处理；用于减少数据的多次额外取得。</param>
        /// <param name="isQueryControlFields">True：同时取得控制字段的名称，比如创建者和修改者的名称；False：取得所有数据库字段。</param>
        /// <returns>配置计算数据。</returns>
        public ConfigCalculationData SelectConfigCalculationData(
            long MaxRowNumber,
            string where,
            string orderby,
            IParameterMapper parameterMapper,
            object[] parameterValues,
            Action<ConfigCalculationDataItem> doForAll,
            bool isQueryControlFields
            )
        {
            #region 准备工作
            // Picks the row mapper that matches the query shape built below, since the
            // control-fields variant returns extra ModifierName and CreatorName columns.
            IRowMapper<ConfigCalculationDataItem> rm = isQueryControlFields ? ConfigCalculationDataItemHelper.GetFullMap1() : ConfigCalculationDataItemHelper.GetFullMap();
            // The result stays empty, not null, when no row matches.
            var lst = new ConfigCalculationData();
            var provider = DataRepository.Provider;
            // The transaction manager is used here only to reach the Database object; no
            // transaction is begun for reading.
            using (TransactionManager trm = provider.CreateTransaction())
            {
                // Where and orderby are inserted verbatim, so callers pass them without the
                // keywords. For example, "ComponentID=@p1" becomes " Where ComponentID=@p1".
                string w = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                string o = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);

                // Example: MaxRowNumber 10 with control fields gives "Select Top 10 T.*,
                // b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.T Left Outer Join
                // ...", followed by the where and order-by parts. Left outer joins keep rows whose
                // CHG_USER or REC_USER has no matching user, with null names.
                string cmdText = isQueryControlFields
                        ? string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, w, o)
                        : string.Format("Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, w, o);
                #endregion
                using (DbCommand myCommand = trm.Database.GetSqlStringCommand(cmdText))
                {
                    // Without this the command keeps the ADO.NET default timeout instead of the
                    // provider's configured one.
                    myCommand.CommandTimeout = provider.DefaultCommandTimeout;
                    if (parameterMapper != null)
                    {
                        // ADO.NET sends SQL NULL only for DBNull.Value, so null entries are
                        // replaced. ParameterValues must be non-null whenever a mapper is given,
                        // or Select throws.
                        var objs = parameterValues.Select(x => x == null ? DBNull.Value : x).ToArray();
                        parameterMapper.AssignParameters(myCommand, objs);
                    }

                    // The wrapper supplies GetNullableValue, which AfterMapRow uses to copy values
                    // of unmapped columns.
                    using (NullableDataReader reader = new NullableDataReader(trm.Database.ExecuteReader(myCommand)))
                    {
                        while (reader.Read())
                        {
                            // The order matters here. The mapper fills the known properties first,
                            // AfterMapRow then adds the extra columns, so doForAll sees the
                            // complete item. AcceptChanges then takes all of that as the item's
                            // baseline state.
                            var item = rm.MapRow(reader);
                            AfterMapRow(item, reader); // 考虑数据库自动添加字段（UUID等）。
                            if (doForAll != null)
                                doForAll(item);
                            item.AcceptChanges();
                            lst.Add(item);
                        }
                    }
                }
            }
            return lst;
        }

        /// <summary>
        /// 数据添加。
        /// </summary>
        /// <param name="configCalculationDataItem">配置计算数据对象。</param>
        private void AfterMapRow(ConfigCalculationDataItem configCalculationDataItem, NullableDataReader reader)
        {
            // The dictionary maps database column names to item properties. Any column it does not
            // contain is stored as a CalculationField instead of being dropped.
            var _fieldsName = ConfigCalculationDataItemHelper.GetConfigCalculationDataItemDatabaseFields();
            // Rows of the schema table follow column ordinal order, so schema.Rows[i] describes
            // the same column as reader index i.
            var schema = reader.GetSchemaTable(); // 获取数据库表框架，包含字段属性之类。
            for (int i = 0; i < reader.FieldCount; i++)
            {
                var colName = reader.GetName(i);
                PropertyInfo pi;
                if (!_fieldsName.TryGetValue(colName, out pi))
                {
                    // Nullability is taken from the column's AllowDBNull flag, so a NOT NULL int
                    // column and a nullable one get different field data types.
                    var makeNullable = schema.Rows[i].Field<bool>("AllowDBNull");
                    var cf = new CalculationField(colName,
                                                        FieldDataTypeHelper.GetFieldDataType(reader.GetDataTypeName(i), makeNullable),
                                                        reader.GetNullableValue(i));
                    // Each extra column is keyed by its name, and that key is what BeforeSave and
                    // AfterSave read back through CalculationFields.Values.
                    configCalculationDataItem.CalculationFields.Add(colName, cf);
                }
            }
        }

        /// <summary>
        /// 保存配置计算数据。
        /// </summary>
        /// <param name="configCalculationDataItem">配置计算数据对象。</param>
        /// <returns>配置计算数据错误信息。</returns>
        public CoreErrorInfo Save(ConfigCalculationDataItem configCalculationDataItem)
        {
            // A single item is wrapped in a list so that it goes through the same transactional
            // list save.
            List<ConfigCalculationDataItem> lst = new List<ConfigCalculationDataItem>();
            lst.Add(configCalculationDataItem);
            return Save(lst);
        }

        /// <summary>
        /// 保存配置计算数据。
        /// </summary>
        /// <param name="configCalculationData">配置计算数据集合。</param>
        /// <returns>配置计算数据错误信息。</returns>
        public CoreErrorInfo Save(IList<ConfigCalculationDataItem> configCalculationData)
        {
            // It stays null on success, so a null return means all items were saved.
            CoreErrorInfo cei = null;
            using (var trm = DataRepository.Provider.CreateTransaction())
            {
                // All items share one transaction. An exception from any item rolls back every
                // item and is returned as CoreErrorInfo rather than rethrown.
                trm.BeginTransaction();
                try
                {
                    this.Save(trm, configCalculationData);
                    trm.Commit();
                }
                catch (Exception ex)
                {
                    trm.Rollback();
                    cei = new CoreErrorInfo(ex);
                }
            }
            return cei;
        }

        /// <summary>
        /// 保存配置计算数据。
        /// </summary>
        /// <param name="trm">数据管理类。</param>
        /// <param name="configCalculationDataItem">配置计算数据对象。</param>
        internal void Save(TransactionManager trm, ConfigCalculationDataItem configCalculationDataItem)
        {
            // The internal overloads run inside the caller's transaction and neither commit nor
            // roll back; the caller owns that.
            List<ConfigCalculationDataItem> lst = new List<ConfigCalculationDataItem>();
            lst.Add(configCalculationDataItem);
            this.Save(trm, lst);
        }

        /// <summary>
        /// 保存配置计算数据。
        /// </summary>
        /// <param name="trm">数据管理类。</param>
        /// <param name="configCalculationData">配置计算数据集合。</param>
        internal void Save(TransactionManager trm, IList<ConfigCalculationDataItem> configCalculationData)
        {
            // DataHelper.Save gets BeforeSave and AfterSave as per-item hooks, a no-op third
            // callback, and the stored startup info.
            DataHelper.Save(trm, configCalculationData, BeforeSave, AfterSave, x => { }, _CoreStartupInfo);
        }

        /// <summary>
        /// 保存之前准备SQL命令。
        /// </summary>
        /// <param name="tm">数据管理类。</param>
        /// <param name="configCalculationDataItem">配置计算数据。</param>
        private void BeforeSave(TransactionManager tm, ConfigCalculationDataItem configCalculationDataItem)
        {
            // Only for a newly added item are the calculation-field values turned into custom
            // insert parameters, so that the insert also writes those extra columns.
            if (configCalculationDataItem.State() == ObjectState.Added)
            {    // 当添加数据时
                configCalculationDataItem.CustomSqlInsertParams = DataSystemHelper.GetCustomParams(configCalculationDataItem, configCalculationDataItem.CalculationFields.Values);
            }
        }
        /// <summary>
        /// 保存之后准备SQL命令。
        /// </summary>
        /// <param name="tm">数据管理类。</param>
        /// <param name="configCalculationDataItem">配置计算数据。</param>
        private void AfterSave(TransactionManager tm, ConfigCalculationDataItem configCalculationDataItem)
        {
            // The insert parameters are cleared after each save so they cannot carry over into a
            // later save of the same object.
            configCalculationDataItem.CustomSqlInsertParams = null;
            // For every item that is not deleted, the calculation fields are written through
            // DataSystemHelper.Save within the same transaction.
            if (configCalculationDataItem.State() != ObjectState.Deleted)
            {    
                DataSystemHelper.Save(tm, configCalculationDataItem, configCalculationDataItem.CalculationFields.Values,_CoreStartupInfo);
            }
        }


        /// <summary>
        /// 计算SQL查询结果个数。
        /// </summary>
        /// <param name="fqb">Sql附加条件规定了类型。</param>
        /// <returns>SQL查询结果个数。</returns>
        public int CountConfigCalculationData(FilterQueryBuilder fqb)
        {
            // Only the builder's where clause and parameters are used; its row limit and ordering
            // play no part in a count.
            return CountConfigCalculationData(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        /// <summary>
        /// 计算SQL查询结果个数。
        /// </summary>
        /// <param name="where">查询条件。</param>
        /// <returns>SQL查询结果个数。</returns>
        public int CountConfigCalculationData(string where)
        {
            return CountConfigCalculationData(where, null, null);
        }

        /// <summary>
        /// 计算SQL查询结果个数。
        /// </summary>
        /// <param name="where">SQL查询条件。</param>
        /// <param name="parameterMapper">类型映射。</param>
        /// <param name="parameterValues">参数类型。</param>
        /// <returns>SQL查询个数。</returns>
        public int CountConfigCalculationData(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            // -1 is only an initial value; the scalar result always replaces it unless the query
            // throws.
            int result = -1;
            var provider = DataRepository.Provider;
            using (TransactionManager trm = provider.CreateTransaction())
            {
                string w = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                // Example: where "X=@p1" gives "select count(0) from (Select * from dbo.T as _main
                // Where X=@p1) as _sq_". The _main alias lets a condition refer to the table by
                // that name.
                string cmdText = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, w);
                using (DbCommand myCommand = trm.Database.GetSqlStringCommand(cmdText))
                {
                    myCommand.CommandTimeout = provider.DefaultCommandTimeout;
                    // Here parameter binding depends on the values array rather than on the
                    // mapper, so passing values also requires a mapper.
                    if (parameterValues != null)
                    {
                        var objs = parameterValues.Select(x => x == null ? DBNull.Value : x).ToArray();
                        parameterMapper.AssignParameters(myCommand, objs);
                    }
                    // In SQL Server, COUNT returns int, which matches this cast.
                    result = (int)trm.Database.ExecuteScalar(myCommand);
                }
            }
            return result;
        }



    }
}
