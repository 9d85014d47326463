using System;
using System.Data;
using System.Data.Common;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Microsoft.Practices.EnterpriseLibrary.Data;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using NullableReader = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration
{
	/// <summary>
	/// This class represent Repository access to data for DBTable CONFIG_MATERIAL
	/// </summary>
	public class SqlConfigMaterialDataRepository : IConfigMaterialDataRepository, IBaseRepository
	{
		private ICoreStartupInfo _CoreStartupInfo;

		/// <summary>
		/// The column and table names are resolved once per process from the item type and shared
		/// by all instances.
		/// </summary>
		private static string dbFieldNameComponentID = DataHelper.GetFieldName(
            typeof(ConfigMaterialDataItem),
						"ComponentID");
		private static string dbFieldNameSequentialNumber = DataHelper.GetFieldName(
            typeof(ConfigMaterialDataItem),
						"SequentialNumber");
		
		private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(
							typeof(ConfigMaterialDataItem),
							DataHelper.KeyPropertiesCache(typeof(ConfigMaterialDataItem)).Single().Name); 
		private static string dbTableName = DataHelper.GetTableName(typeof(ConfigMaterialDataItem));

		/// <summary>
		/// Load CONFIG_MATERIAL by component id, ordered by sequential number.
		/// </summary>
		/// <param name="componentID">Value of field COMPONENT_ID.</param>
		/// <returns>
		/// All ConfigMaterial entries of the component
		///</returns>       
		public ConfigMaterialData LoadByComponentID(Guid componentID)
		{
			// The component column is not prefixed with the table name here, because the plain
			// query has no join.
			return SelectConfigMaterialData(
						dbFieldNameComponentID + "=@p1",
						dbFieldNameSequentialNumber,
						new OneParameterMapper(), new object[] {componentID},
						null);
		}

        /// <summary>
        /// Without startup info, _CoreStartupInfo stays null and is passed as null to the save
        /// helpers.
        /// </summary>
        public SqlConfigMaterialDataRepository() { }

        public SqlConfigMaterialDataRepository(ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
        }

        public ILeegooBuilderProvider CurrentProvider
        {
            get { return DataRepository.Provider; }
        }

        /// <summary>
        /// Load CONFIG_MATERIAL by primary key.
        /// in a database table.
        /// </summary>
        /// <param name="primaryKeyValue">Primary KeyValue</param>
        /// <returns>
        /// If success return object of configMaterial, if not retuen null
        ///</returns> 
		public ConfigMaterialDataItem LoadByPrimaryKey(Guid primaryKeyValue)
		{			
            // The key column is prefixed with the table name so the filter stays unambiguous when
            // the user-table joins are added.
            return SelectConfigMaterialData(
                string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
				null,
				new PrimaryKeyParameterMapper(),
				new object[] { primaryKeyValue },
				null
				).SingleOrDefault();
		}

        /// <summary>
        /// SelectConfigMaterial
        /// </summary>
        /// <param name="where">sql where clause</param>
        /// <param name="orderby">sql order clause</param>
        /// <param name="doForAll">action for all ConfigMaterialInfo</param>
        /// <returns>list of ConfigMaterial</returns>
		public ConfigMaterialData SelectConfigMaterialData(string where, string orderby, Action<ConfigMaterialDataItem> doForAll)       
		{
			// With no parameter mapper, the where text must hold literal values only.
			return SelectConfigMaterialData(where, orderby, null, null, doForAll);
		}

        /// <summary>
        /// Load one CONFIG_MATERIAL by primary key.
        /// in a database table.
        /// </summary>
        /// <param name="primaryKeyValue">Primary KeyValue</param>
        /// <returns>
        /// If success return object of configMaterial, if not retuen null
        ///</returns> 
        public ConfigMaterialDataItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            return SelectConfigMaterialData(
                string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
                null,
                new PrimaryKeyParameterMapper(),
                new object[] { primaryKeyValue },
                null
                , isQueryControlFields: isQueryControlFields
                ).SingleOrDefault();
        }

        /// <summary>
        /// SelectConfigMaterial
        /// </summary>
        /// <param name="where">sql where clause</param>
        /// <param name="orderby">sql order clause</param>
        /// <param name="doForAll">action for all ConfigMaterialInfo</param>
        /// <returns>list of ConfigMaterial</returns>
        public ConfigMaterialData SelectConfigMaterialData(string where, string orderby, Action<ConfigMaterialDataItem> doForAll, bool isQueryControlFields)
        {
            return SelectConfigMaterialData(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// SelectConfigMaterial
        /// </summary>
        /// <param name="fqb">use filterQueryBuilder</param>
        /// <returns>list of ConfigMaterial</returns>
        public ConfigMaterialData SelectConfigMaterialData(FilterQueryBuilder fqb, Action<ConfigMaterialDataItem> doForAll, bool isQueryControlFields)
        {
            // An unlimited builder maps to -1, the no-limit value of the core select.
            long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;

            return SelectConfigMaterialData(maxRowNumber,
                fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// SelectConfigMaterial
        /// </summary>
        /// <param name="where">sql where clause</param>
        /// <param name="orderby">sql order clause</param>
        /// <returns>list of ConfigMaterial</returns>
        public ConfigMaterialData SelectConfigMaterialData(string where, string orderby,
            IParameterMapper parameterMapper, object[] parameterValues,
            Action<ConfigMaterialDataItem> doForAll, bool isQueryControlFields)
        {
            // No row limit is applied.
            return SelectConfigMaterialData(-1, where, orderby, 
                parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public ConfigMaterialData SelectConfigMaterialData(FilterQueryBuilder fqb, Action<ConfigMaterialDataItem> doForAll)
        {
            // Same as the overload above, but the user-name columns are never queried.
            long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;

            return SelectConfigMaterialData(maxRowNumber,
                fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        /// <summary>
        /// Select all ConfigMaterial by where, orderby and parameter value in database table.
        /// Select all data from table if where is null and parameterValues is null.
        /// Select all sorted data from table if where is null, parameterValues is null and orderby is not null.
        /// Select all data from table with parameterValues if where is not null and parameterValues is  not null.
        /// Select all sorted data from table with where and parameterValues if where is not null, ParameterValues
        /// is not null and orderby is not null.
        /// </summary>
        /// <param name="where">sql where</param>
        /// <param name="orderby">sql orderby</param>
        /// <param name="parameterValues">sql parameterValues</param>
        /// <param name="doForAll">sql doForAll</param>
        /// <returns>ConfigMaterialInfocollection</returns>
		public ConfigMaterialData SelectConfigMaterialData(string where, string orderby,
            IParameterMapper parameterMapper, object[] parameterValues,
            Action<ConfigMaterialDataItem> doForAll)
		{
            // No row limit and no user-name columns.
            return SelectConfigMaterialData(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        /// <summary>
        /// Select all ConfigMaterial by where, orderby and parameter value in database table.
        /// Select all data from table if where is null and parameterValues is null.
        /// Select all sorted data from table if where is null, parameterValues is null and orderby is not null.
        /// Select all data from table with parameterValues if where is not null and parameterValues is  not null.
        /// Select all sorted data from table with where and parameterValues if where is not null, ParameterValues
        /// is not null and orderby is not null.
        /// </summary>
        /// <param name="where">sql where</param>
        /// <param name="orderby">sql orderby</param>
        /// <param name="parameterValues">sql parameterValues</param>
        /// <param name="doForAll">sql doForAll</param>
        /// <returns>ConfigMaterialInfocollection</returns>
        public ConfigMaterialData SelectConfigMaterialData(long MaxRowNumber, string where, string orderby,
            IParameterMapper parameterMapper, object[] parameterValues,
            Action<ConfigMaterialDataItem> doForAll, bool isQueryControlFields)
        {
            // The control-field query adds the ModifierName and CreatorName columns, so it needs
            // the row mapper that reads them; the plain query uses the full map without them.
            IRowMapper<ConfigMaterialDataItem> configMaterialDataItemRowMapper = isQueryControlFields ? ConfigMaterialDataItemHelper.GetFullMap1() : ConfigMaterialDataItemHelper.GetFullMap();
            ConfigMaterialData configMaterialData = new ConfigMaterialData();
            LeegooBuilderProvider dm = DataRepository.Provider;

            using (TransactionManager trm = dm.CreateTransaction())
            {
                string whereClause = string.IsNullOrEmpty(@where) ? String.Empty : string.Format(" Where {0}", @where);
                string orderbyClause = string.IsNullOrEmpty(@orderby) ? String.Empty : string.Format(" Order By {0}", @orderby);
                // A MaxRowNumber of -1 means no limit. Any other value becomes a Top clause: for
                // example, 50 with where "A=@p1" and order-by "B" gives "Select Top 50 * from
                // dbo.<table> Where A=@p1 Order By B".
                string sqlCmd = string.Format("Select {0} * from dbo.{1}{2}{3}",
                    MaxRowNumber == -1 ? String.Empty : "Top " + MaxRowNumber.ToString(),
                    dbTableName, 
                    whereClause,
                    orderbyClause
                    );


                if (isQueryControlFields)
                {
                    // Left outer joins keep records whose CHG_USER or REC_USER has no matching
                    // SYS_BENUTZER row; those records get null names. Both user tables have their
                    // own columns, so where and order-by text should prefix columns with the table
                    // name, as LoadByPrimaryKey does.
                    sqlCmd = string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
                    MaxRowNumber == -1 ? String.Empty : "Top " + MaxRowNumber.ToString(),
                    dbTableName,
                    whereClause,
                    orderbyClause
                    );
                }


                // Each command uses the provider's default timeout rather than the ADO.NET
                // default.
                using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(sqlCmd))
                {
                    dbCommand.CommandTimeout = dm.DefaultCommandTimeout;
                    if (parameterMapper != null)
                    {
                        // Null entries become DBNull.Value because ADO.NET sends SQL NULL only for
                        // DBNull, not for a null parameter value.
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }                
                    using (var reader = new NullableReader.NullableDataReader(trm.Database.ExecuteReader(dbCommand)))
                    {
                        while(reader.Read())
                        {                        
                            ConfigMaterialDataItem configMaterialDataItem = 
                                configMaterialDataItemRowMapper.MapRow(reader);
                            // Calculated columns are added before doForAll runs, so the callback
                            // can see them.
                            AfterMapRow(configMaterialDataItem, reader);
                            if (doForAll != null)
                                doForAll(configMaterialDataItem);
                            // AcceptChanges runs after doForAll, so the item is marked unchanged
                            // even if the callback changed it.
                            configMaterialDataItem.AcceptChanges();
                            configMaterialData.Add(configMaterialDataItem);                        
                        }
                    }
                }
            }

            return configMaterialData;
        }

        /// <summary>
        /// Each result column that is not a mapped database field of the item becomes a
        /// CalculationField that holds its value, type and nullability.
        /// </summary>
        private void AfterMapRow(ConfigMaterialDataItem configMaterialDataItem, NullableReader.NullableDataReader reader)
        {
			ConcurrentDictionary<string, PropertyInfo> configMaterialDataItemDatabaseFields = 
				ConfigMaterialDataItemHelper.GetConfigMaterialDataItemDatabaseFields();
            var schemaTable = reader.GetSchemaTable();
            for (int i = 0; i < reader.FieldCount; i++)
            {
				string templateField = reader.GetName(i);
                PropertyInfo propertyInfo;
                if(configMaterialDataItemDatabaseFields.TryGetValue(templateField, out propertyInfo))
                    continue;
                // Schema-table row i describes reader column i, so the same index gives that
                // column's nullability.
                var allowNull = schemaTable.Rows[i].Field<bool>("AllowDBNull");

                var calculationField = new CalculationField(templateField, FieldDataTypeHelper.GetFieldDataType(reader.GetDataTypeName(i), allowNull),
                    reader.GetNullableValue(i));
                configMaterialDataItem.CalculationFields.Add(templateField, calculationField);
            }
        }



        /// <summary>
        /// Save one ConfigMaterialInfo 
        /// </summary>
        /// <param name="configMaterialDataItem">ConfigMaterialInfo data to be save in transaction</param>
        public CoreErrorInfo Save(ConfigMaterialDataItem configMaterialDataItem)
        {
            IList<ConfigMaterialDataItem> list = new List<ConfigMaterialDataItem>();
            // A single item is saved through the list overload, which gives it its own
            // transaction.
            list.Add(configMaterialDataItem);
            return Save(list);
        }

        /// <summary>
        /// Save ConfigMaterialDataItem data 
        /// </summary>
        /// <param name="configMaterialData">ConfigMaterialDataItem data to be save</param>
        public CoreErrorInfo Save(IList<ConfigMaterialDataItem> configMaterialData)
        {
            // Returns null on success. Any exception from saving rolls back the whole list and is
            // returned wrapped instead of being thrown.
            CoreErrorInfo coreErrorInfo = null;
            using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
            {
                trm.BeginTransaction();
                try
                {
                    this.Save(trm, configMaterialData);

                    trm.Commit();
                }
                catch (Exception e)
                {
                    trm.Rollback();
                    coreErrorInfo = new CoreErrorInfo(e);
                }
            }
            return coreErrorInfo;
        }

        /// <summary>
        /// Save CONFIG_MATERIAL data 
        /// </summary>
        /// <param name="trm">transaction arround method</param>
        /// <param name="configMaterialDataItem">CONFIG_MATERIAL to be save </param>
        internal void Save(TransactionManager trm, ConfigMaterialDataItem configMaterialDataItem)
        {
            IList<ConfigMaterialDataItem> list = new List<ConfigMaterialDataItem>();
            // This overload saves into the caller's transaction, and committing or rolling back is
            // left to the caller.
            list.Add(configMaterialDataItem);
            this.Save(trm, list);
        }

        /// <summary>
        /// Save CONFIG_MATERIAL data 
        /// </summary>
        /// <param name="trm">transaction arround method</param>
        /// <param name="configMaterialData">CONFIG_MATERIAL to be save </param>
        internal void Save(TransactionManager trm, IList<ConfigMaterialDataItem> configMaterialData)
        {
            // The last callback does nothing, and the startup info is passed on to the shared save
            // routine.
            DataHelper.Save<ConfigMaterialDataItem>(trm, configMaterialData,
                (tm, p) => { this.BeforeSave(tm, p); },
                (tm, p) => { this.AfterSave(tm, p); },
                p => {}, _CoreStartupInfo);
        }

        /// <summary>
        /// Only new records carry their calculated columns as extra insert parameters, so they are
        /// written in the same insert as the record.
        /// </summary>
        private void BeforeSave(TransactionManager tm, ConfigMaterialDataItem configMaterialDataItem)
		{
			if (configMaterialDataItem.State() == ObjectState.Added)
			{
                configMaterialDataItem.CustomSqlInsertParams = DataSystemHelper.GetCustomParams(configMaterialDataItem, 
                    configMaterialDataItem.CalculationFields.Values);
			}

		}

        /// <summary>
        /// The insert parameters are cleared first, so a later save of this item does not reuse
        /// them. The calculated columns are then saved through DataSystemHelper in the same
        /// transaction.
        /// </summary>
        private void AfterSave(TransactionManager tm, ConfigMaterialDataItem configMaterialDataItem)
        {
            configMaterialDataItem.CustomSqlInsertParams = null;
            DataSystemHelper.Save(tm, configMaterialDataItem,
                configMaterialDataItem.CalculationFields.Values, _CoreStartupInfo);
            
        }

        public int CountConfigMaterialData(FilterQueryBuilder fqb)
        {
            // The row limit and order-by of the builder are ignored, so the count covers every
            // matching row.
            return CountConfigMaterialData(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        public int CountConfigMaterialData(string where)
        {
            // With no parameters, the where text must hold literal values only.
            return CountConfigMaterialData(where, null, null);
        }

        public int CountConfigMaterialData(string @where,
            IParameterMapper parameterMapper, object[] parameterValues)
        {
            int result = -1;
            LeegooBuilderProvider dm = DataRepository.Provider;

            using (TransactionManager trm = dm.CreateTransaction())
            {
                // An empty or null where counts every row of the table.
                string whereClause = string.IsNullOrEmpty(@where) ? String.Empty : string.Format(" Where {0}", @where);
                // The where clause runs inside a subquery with the alias _main, so a filter can
                // name columns as _main.<column>.
                string sqlCmd = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_",
                    dbTableName,
                    whereClause);


                using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(sqlCmd))
                {
                    dbCommand.CommandTimeout = dm.DefaultCommandTimeout;
                    // A parameter mapper is needed whenever parameter values are given.
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }

                    // count(0) returns a SQL int, so the scalar is cast straight to int.
                    result = (int)trm.Database.ExecuteScalar(dbCommand);
                }

            }

            return result;
        }

    }
}
