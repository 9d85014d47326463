using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Runtime.InteropServices;
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Global {
	/// <summary>
	/// This class maps the properties of the [SYS_DATAGROUP] table to the DataAccesRepository layer.
	/// A SQL Server database repository is provided to retrieve and update field values.
	/// </summary>
	public class SqlDataGroupsRepository : IDataGroupsRepository {
		#region Constructors

		public SqlDataGroupsRepository() {
		}

		public SqlDataGroupsRepository(ICoreStartupInfo coreStartupInfo) {
			_CoreStartupInfo = coreStartupInfo;
		}

		#endregion

		#region Methods

		#region Select

		/// <summary>
		/// Coustom Data Groups
		/// </summary>
		/// <returns></returns>
		public DataGroups GetDataGroups()
		{
			var dataGroups = new DataGroups();
			var database = ((SqlDatabase)((LeegooBuilderProvider) DataRepository.Provider).CurrentDatabase);
			using (var conn = database.CreateConnection())
			{
				conn.Open();
				try
				{
					const string commandSql =
						@"
BEGIN
        SELECT * From SYS_DATAGROUPDICTIONARY dic JOIN SYS_DATAGROUP dgr on dic.SYS_DATAGROUP_ID = dgr.SYS_DATAGROUP_ID

        SELECT * FROM SYS_DATAGROUP ORDER BY DATAGRP

        SELECT sc.DATAGRP FROM SYS_CODES sc, SYS_DATAGROUP dt WHERE sc.SYS_DATAGROUP_ID = dt.SYS_DATAGROUP_ID
END";
					using (var cmd = database.GetSqlStringCommand(commandSql))
					{
						cmd.Connection = conn;
						using (var reader = cmd.ExecuteReader())
						{
							using (var _reader = new NullableDataReader(reader))
							{
								var dataGroupDictionaries = new Hashtable();
								while (_reader.Read())
								{
									List<DataGroupDictionaryEntry> dictionaries;
									// The first result set joins dictionary rows to their group,
									// so entries are bucketed by group ID before the groups
									// themselves are read; a group with no entries gets no bucket
									// and ends up with an empty dictionary.
									if ((dictionaries = dataGroupDictionaries[_reader["SYS_DATAGROUP_ID"]] as List<DataGroupDictionaryEntry>) == null)
									{
										dictionaries = new List<DataGroupDictionaryEntry>();
										dataGroupDictionaries.Add(_reader["SYS_DATAGROUP_ID"], dictionaries);
									}
									var dataGroupDictionary = new DataGroupDictionaryEntry();
									DataGroupDictionaryEntryHelper.FullMap(dataGroupDictionary, _reader);
									dataGroupDictionary.AcceptChanges();
									dictionaries.Add(dataGroupDictionary);
								}
								// The three result sets come back in the order of the batch above:
								// dictionary entries, groups sorted by name, then code names.
								// Reordering the SELECTs breaks this mapping.
								if (_reader.NextResult())
								{
									while (_reader.Read())
									{
										var dataGroupItem = new DataGroupItem();
										DataGroupItemHelper.FullMap(dataGroupItem, _reader);
										dataGroupItem.Dictionary = new DataGroupDictionary();
										List<DataGroupDictionaryEntry> dataGroupDictionaryList;
										// Each entry gets a back reference to its owning group, so
										// the entry list and the group stay linked both ways after
										// loading.
										if ((dataGroupDictionaryList = dataGroupDictionaries[dataGroupItem.DataGroupID] as List<DataGroupDictionaryEntry>) != null)
										{
											foreach (var dataGroupDictionaryEntry in dataGroupDictionaryList)
											{
												dataGroupItem.Dictionary.Add(dataGroupDictionaryEntry);
												dataGroupDictionaryEntry.DataGroupItem = dataGroupItem;
											}
										}
										// AcceptChanges runs after the dictionary is attached, so
										// a freshly loaded group reports no pending changes and a
										// later save does not write it back unchanged.
										dataGroupItem.AcceptChanges();
										dataGroups.Add(dataGroupItem);
									}
								}
								if (_reader.NextResult())
								{
									while (_reader.Read())
									{
										// Codes are matched to groups by name (DATAGRP) through
										// the first group that has it, so groups sharing a name
										// across custom and built-in flags only mark the first one
										// found; codes whose name matches no loaded group are
										// ignored.
										var dataeGroupItem = dataGroups.Where(x => x.Name == (_reader[0] as string)).FirstOrDefault();
										if (dataeGroupItem != null)
										{
											// HasItems is set after the group was accepted, so it
											// is accepted again to keep the flag from counting as
											// an edit.
											dataeGroupItem.HasItems = true;
											dataeGroupItem.AcceptChanges();
										}
									}
								}
							}
						}
					}
				}
				finally
				{
					// The connection is closed in the finally so it returns to the pool even when
					// reading or mapping throws; the enclosing using disposes it as well.
					conn.Close();
					conn.Dispose();
				}
			}
			return dataGroups;
		}

		/// <summary>
		/// 添加自定义数据组
		/// </summary>
		/// <returns></returns>
		public DataGroupItem NewCustomDataGroup()
		{
			var dataGroupItem = new DataGroupItem();
			// A new group gets its key from the core utilities repository instead of the database,
			// so the ID is known before the first save.
			dataGroupItem.DataGroupID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
			// A CustomizeFlag of 1 marks a user-defined group; LoadByName filters on the same
			// value.
			dataGroupItem.CustomizeFlag = 1;
			dataGroupItem.Dictionary = new DataGroupDictionary();
			_CoreStartupInfo.AssignRecControlFields(dataGroupItem);
			return dataGroupItem;
		}


		/// <summary>
		/// 按名称加载数据组
		/// </summary>
		public DataGroupItem LoadByName(String dataGroupName, Boolean isCustomDataGroup)
		{
			// Name and customize flag together identify a group; SingleOrDefault throws if more
			// than one row matches, and returns null if none does.
			return SelectDataGroups(String.Format("{0}=@p1 and {1}=@p2", dbFieldNameDataGroupName, dbFieldNameDataCustomizeFlag),
									null,
									new TwoParameterMapper(), new Object[] { dataGroupName, isCustomDataGroup ? 1:0 },
									null
			)
				.SingleOrDefault();
		}

		/// <summary>
		/// Gets an item from the [SYS_DATAGROUP] table.
		/// </summary>
		/// <param name="primaryKeyValue">The item primaryKeyValue param.</param>
		/// <returns>A <see cref="ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.DataGroupItem"/> instance.</returns>
		public DataGroupItem LoadByPrimaryKey(Guid primaryKeyValue)
		{
			return SelectDataGroups(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null,
			    new PrimaryKeyParameterMapper(), new Object[] {primaryKeyValue}, null)
				.SingleOrDefault();
		}

		/// <summary>
		/// Selects a collection of items from the [SYS_DATAGROUP] table.
		/// </summary>
		/// <param name="where">A string that contains the Sql Where clause with parameters.</param>
		/// <param name="orderby">A string that contains the Sql Order by clause.</param>
		/// <returns>A collection of <see cref="ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.DataGroups"/> instances.</returns>
		public DataGroups SelectDataGroups(string where, string orderby, Action<DataGroupItem> doForAll)
		{
			return SelectDataGroups(where, orderby, null, null, doForAll);
		}

		/// <summary>
		/// Gets an item from the [SYS_DATAGROUP] table.
		/// </summary>
		/// <param name="primaryKeyValue">The item primaryKeyValue param.</param>
		/// <param name="isQueryControlFields">if query the control field data</param>
		/// <returns>A <see cref="ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.DataGroupItem"/> instance.</returns>
		public DataGroupItem LoadByPrimaryKey(Guid primaryKeyValue, Boolean isQueryControlFields)
		{
			return SelectDataGroups(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null,
				new PrimaryKeyParameterMapper(), new Object[] { primaryKeyValue }, null, isQueryControlFields)
					.SingleOrDefault();
		}

		/// <summary>
		/// Selects a collection of items from the [SYS_DATAGROUP] table.
		/// </summary>
		/// <param name="where">A string that contains the Sql Where clause with parameters.</param>
		/// <param name="orderby">A string that contains the Sql Order by clause.</param>
		/// <param name="isQueryControlFields">if query the control field data</param>
		/// <returns>A collection of <see cref="ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.DataGroups"/> instances.</returns>
		public DataGroups SelectDataGroups(string where, string orderby, Action<DataGroupItem> doForAll, Boolean isQueryControlFields)
		{
			return SelectDataGroups(where, orderby, null, null, doForAll, isQueryControlFields);
		}

		/// <summary>
		/// Selects a collection of items from the [SYS_DATAGROUP] table.
		/// </summary>
		/// <param name="fqb">FilterQueryBuilder</param>
		/// <param name="isQueryControlFields">if query the control field data</param>
		/// <returns>A collection of <see cref="ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.DataGroups"/> instances.</returns>
		public DataGroups SelectDataGroups(FilterQueryBuilder fqb, Action<DataGroupItem> doForAll, Boolean isQueryControlFields)
		{
			// Minus one means no row limit and leaves TOP out of the statement; for example,
			// MaxRowNumber 50 yields "Select Top 50 * from dbo.<table>".
			var maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectDataGroups(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
		}

		/// <summary>
		/// Selects a collection of items from the [SYS_DATAGROUP] table.
		/// </summary>
		/// <param name="where">A string that contains the Sql Where clause with parameters.</param>
		/// <param name="orderby">A string that contains the Sql Order by clause.</param>
		/// <param name="parameterMapper">Parameter mapper for mapping the parameter to DB</param>
		/// <param name="parameterValues">Parameter values for mapping the parameter to DB</param>
		/// <param name="isQueryControlFields">if query the control field data</param>
		/// <returns>A collection of <see cref="ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.DataGroups"/> instances.</returns>
		public DataGroups SelectDataGroups(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<DataGroupItem> doForAll, Boolean isQueryControlFields)
		{
			return SelectDataGroups(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}

		/// <summary>
		/// Selects a collection of items from the [SYS_DATAGROUP] table.
		/// </summary>
		/// <param name="fqb">FilterQueryBuilder</param>
		/// <returns>A collection of <see cref="ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.DataGroups"/> instances.</returns>
		public DataGroups SelectDataGroups(FilterQueryBuilder fqb, Action<DataGroupItem> doForAll)
		{
			var maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectDataGroups(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
		}

		/// <summary>
		/// Selects a collection of items from the [SYS_DATAGROUP] table.
		/// </summary>
		/// <param name="where">A string that contains the Sql Where clause with parameters.</param>
		/// <param name="orderby">A string that contains the Sql Order by clause.</param>
		/// <param name="parameterMapper">Parameter mapper for mapping the parameter to DB</param>
		/// <param name="parameterValues">Parameter values for mapping the parameter to DB</param>
		/// <returns>A collection of <see cref="ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.DataGroups"/> instances.</returns>
		public DataGroups SelectDataGroups(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<DataGroupItem> doForAll)
		{
			return SelectDataGroups(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}

		/// <summary>
		/// Selects a collection of items from the [SYS_DATAGROUP] table.
		/// </summary>
		/// <param name="MaxRowNumber">A limit of rows the selection should return</param>
		/// <param name="where">A string that contains the Sql Where clause with parameters.</param>
		/// <param name="orderby">A string that contains the Sql Order by clause.</param>
		/// <param name="parameterMapper">Parameter mapper for mapping the parameter to DB</param>
		/// <param name="parameterValues">Parameter values for mapping the parameter to DB</param>
		/// <param name="isQueryControlFields">if query the control field data</param>
		/// <returns>A collection of <see cref="ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.DataGroups"/> instances.</returns>
		public DataGroups SelectDataGroups(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<DataGroupItem> doForAll, Boolean isQueryControlFields)
		{
			// Control-field queries join the user table twice to add ModifierName and CreatorName,
			// so they need the row mapper that reads those extra columns.
			var rowMapper = isQueryControlFields ? DataGroupItemHelper.GetFullMap1() : DataGroupItemHelper.GetFullMap();

			DataGroups dataGroups = new DataGroups();
			LeegooBuilderProvider provider = (LeegooBuilderProvider)DataRepository.Provider;
			using (TransactionManager trm = provider.CreateTransaction()) {
				// The where and order-by strings are placed into the SQL as given; only values
				// passed through the parameter mapper are sent as parameters.
				var sqlWhere = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				var sqlOrderBy = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
				var statement = isQueryControlFields
					                ? string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
					                                MaxRowNumber == -1
						                                ? string.Empty
						                                : "Top " + MaxRowNumber, dbTableName, sqlWhere, sqlOrderBy)
					                : string.Format("Select {0} * from dbo.{1}{2}{3}",
					                                MaxRowNumber == -1
						                                ? string.Empty
						                                : "Top " + MaxRowNumber, dbTableName, sqlWhere, sqlOrderBy);
				using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(statement)) {
					dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
					if (parameterMapper != null) {
						// Null parameter values are replaced by DBNull because ADO.NET does not
						// send a C# null as SQL NULL.
						parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					}
					using (var reader = new NullableDataReader(trm.Database.ExecuteReader(dbCommand))) {
						while (reader.Read()) {
							var dataGroupItem = rowMapper.MapRow(reader);
							// The callback runs before AcceptChanges, so anything it sets on the
							// item counts as loaded state rather than as a pending change.
							if (doForAll != null) {
								doForAll(dataGroupItem);
							}
							dataGroupItem.AcceptChanges();
							dataGroups.Add(dataGroupItem);
						}
					}
				}
			}
			return dataGroups;
		}


		#endregion

		#region UPDATE

		/// <summary>
		/// Update an entire object graph.
		/// </summary>
		/// <param name="dataGroupItem">The object that you wish to update</param>
		/// <returns>CoreErrorInfo</returns>
		public CoreErrorInfo Save(DataGroupItem dataGroupItem)
		{
            List<DataGroupItem> list = new List<DataGroupItem>();
            list.Add(dataGroupItem);
            return Save(list);
		}

		/// <summary>
		/// Update an entire object graph.
		/// </summary>
		/// <param name="dataGroups">The object that you wish to update</param>
		/// <returns>CoreErrorInfo</returns>
		public CoreErrorInfo Save(IList<DataGroupItem> dataGroups)
		{
			// A null result means success; on failure the whole batch is rolled back and the
			// exception is returned inside CoreErrorInfo instead of being thrown.
			CoreErrorInfo coreErrorInfo = null;
			using (TransactionManager transactionManager = DataRepository.Provider.CreateTransaction()) {
				transactionManager.BeginTransaction();
				try {
					Save(transactionManager, dataGroups);
					transactionManager.Commit();
				} catch (Exception ex) {
					transactionManager.Rollback();
					coreErrorInfo = new CoreErrorInfo(ex);
				}
			}
			return coreErrorInfo;
		}
		/// <summary>
		/// Update an entire object graph.
		/// </summary>
		/// <param name="trm">The transaction manager</param>
		/// <param name="dataGroupItem">The object that you wish to update</param>
		internal void Save(TransactionManager trm, DataGroupItem dataGroupItem)
		{
            List<DataGroupItem> list = new List<DataGroupItem>();
            list.Add(dataGroupItem);
            Save(trm, list);
		}

		/// <summary>
		/// Update an entire object graph.
		/// </summary>
		/// <param name="trm">The transaction manager</param>
		/// <param name="dataGroups">The object that you wish to update</param>
		internal void Save(TransactionManager trm, IList<DataGroupItem> dataGroups)
		{
			// Dictionary entries, codes and dependent field definitions are handled in the
			// after-save step, so they share the group's transaction and roll back with it.
			DataHelper.Save(trm, dataGroups, (transManager, x) =>
								   {
								   }
								   , (transManager, x) =>
								   {
									   AfterSave(transManager, x);
								   }
								   , z => { }, _CoreStartupInfo);
			
		}




		/// <summary>
		/// After Saving
		/// </summary>
		/// <param name="tm"></param>
		/// <param name="dataGroupItem"></param>
		void AfterSave(TransactionManager tm, DataGroupItem dataGroupItem)
		{
			// Child collections are saved before the group's own state is checked, so deleting or
			// renaming a group still writes its entry and code changes in the same transaction.
			DataHelper.Save(tm, dataGroupItem.Dictionary,
				null, null, null, _CoreStartupInfo);
			DataHelper.Save(tm, dataGroupItem.SysCodes,
				null, null, null, _CoreStartupInfo);
			// Field definitions refer to a group by name, not by ID, so a deleted group's name is
			// cleared in every custom definition table that uses it.
			if (dataGroupItem.State() == ObjectState.Deleted)
			{
				using (var cmd = tm.Connection.CreateCommand())
				{
					cmd.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
					cmd.CommandText = @"
UPDATE KONFIG_BELEG_CUSTOMDEFINITION SET DATAGRP=NULL WHERE DATAGRP=@DATAGRP;
UPDATE KONFIG_BASE_CUSTOMDEFINITION SET DATAGRP=NULL WHERE DATAGRP=@DATAGRP;
UPDATE KONFIG_PROJEKT_CUSTOMDEFINITION SET DATAGRP=NULL WHERE DATAGRP=@DATAGRP;
UPDATE STAMM_FIRMA_CUSTOMDEFINITION SET DATAGRP=NULL WHERE DATAGRP=@DATAGRP;
UPDATE STAMM_BASE_CUSTOMDEFINITION SET DATAGRP=NULL WHERE DATAGRP=@DATAGRP;
UPDATE STAMM_BAUKASTEN_CUSTOMDEFINITION SET DATAGRP=NULL WHERE DATAGRP=@DATAGRP;
";
                    tm.Database.AddInParameter(cmd, "@DATAGRP", DbType.String, dataGroupItem.Name);
                    Utility.ExecuteNonQuery(tm, cmd);
                }
			}
			else if (dataGroupItem.State() == ObjectState.Modified)
			{
			    // Only a changed Name needs the cascade; a modified group whose name did not
			    // change makes GetOriginalValue return false, and no update runs.
			    object old_name;
			    if (dataGroupItem.State() == ObjectState.Modified
					&& dataGroupItem.GetOriginalValue("Name", out old_name))
			    {
			        using (var cmd = tm.Connection.CreateCommand())
			        {
			            cmd.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
			            // Each definition table holding the old name is pointed at the new one so
			            // those fields stay in the renamed group. Any new table with a DATAGRP
			            // column must be added here and in the delete branch above.
			            cmd.CommandText = @"
UPDATE KONFIG_BELEG_CUSTOMDEFINITION SET DATAGRP=@DATAGRP WHERE DATAGRP=@OLD_DATAGRP;
UPDATE KONFIG_BASE_CUSTOMDEFINITION SET DATAGRP=@DATAGRP WHERE DATAGRP=@OLD_DATAGRP;
UPDATE KONFIG_PROJEKT_CUSTOMDEFINITION SET DATAGRP=@DATAGRP WHERE DATAGRP=@OLD_DATAGRP;
UPDATE STAMM_FIRMA_CUSTOMDEFINITION SET DATAGRP=@DATAGRP WHERE DATAGRP=@OLD_DATAGRP;
UPDATE STAMM_BASE_CUSTOMDEFINITION SET DATAGRP=@DATAGRP WHERE DATAGRP=@OLD_DATAGRP;
UPDATE STAMM_BAUKASTEN_CUSTOMDEFINITION SET DATAGRP=@DATAGRP WHERE DATAGRP=@OLD_DATAGRP;
";
                        tm.Database.AddInParameter(cmd, "@DATAGRP", DbType.String, dataGroupItem.Name);
                        tm.Database.AddInParameter(cmd, "@OLD_DATAGRP", DbType.String, (string)old_name);
			            Utility.ExecuteNonQuery(tm, cmd);
			        }
			    }
			}
		}
		#endregion

		#region Count

		/// <summary>
		/// Counts the items of  [SYS_DATAGROUP] table using filter and find query.
		/// </summary>
		/// <param name="fqb">The fqb.</param>
		/// <returns>The count</returns>
		public int CountDataGroups(FilterQueryBuilder fqb)
		{
			return CountDataGroups(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
		}

		/// <summary>
		/// Counts the items of  [SYS_DATAGROUP] table using filter and find query.
		/// </summary>
		/// <returns>The count</returns>
		public int CountDataGroups(string where)
		{
			return CountDataGroups(where, null, null);
		}

		/// <summary>
		/// Counts the items of  [SYS_DATAGROUP] table using filter and find query.
		/// </summary>
		/// <param name="where">A string that contains the Sql Where clause with parameters.</param>
		/// <param name="parameterMapper">Parameter mapper for mapping the parameter to DB</param>
		/// <param name="parameterValues">Parameter values for mapping the parameter to DB</param>
		/// <returns>The count</returns>
		public int CountDataGroups(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			int rowCount = -1;
			var provider = (LeegooBuilderProvider)DataRepository.Provider;
			using (TransactionManager trm = provider.CreateTransaction()) {
				var sqlWhere = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				// The filter is wrapped in a subquery aliased _main, so a where clause may qualify
				// columns with _main.
				var statement = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, sqlWhere);
				using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(statement)) {
					dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
				    // The mapper is used only when values are given; passing values without a
				    // mapper fails here.
				    if(parameterValues!=null)
				        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					// COUNT returns an int in SQL Server, so the cast holds for tables with fewer
					// rows than int.MaxValue.
					rowCount = (int)trm.Database.ExecuteScalar(dbCommand);
				}
			}
			return rowCount;
		}
		#endregion

		#endregion

		#region Properties

		private ICoreStartupInfo _CoreStartupInfo;


		/// <summary>
		/// Column and table names are resolved once from the DataGroupItem mapping, so the SQL
		/// built here follows any renaming in that mapping.
		/// </summary>
		private static string dbFieldNameDataGroupName = DataHelper.GetFieldName(typeof(DataGroupItem), "Name");
		private static string dbFieldNameDataCustomizeFlag = DataHelper.GetFieldName(typeof(DataGroupItem), "CustomizeFlag");

		
		/// <summary>
		/// Single() requires exactly one key property on DataGroupItem; a composite or missing key
		/// throws when the type is first used.
		/// </summary>
		private static string dbFieldNamePrimaryKey =
			DataHelper.GetFieldName(typeof(DataGroupItem), DataHelper.KeyPropertiesCache(typeof(DataGroupItem)).Single().Name);

		private static string dbTableName = DataHelper.GetTableName(typeof(DataGroupItem));

		public ILeegooBuilderProvider CurrentProvider {
			get { return DataRepository.Provider; }
		}
		#endregion
	}
}
