/*
 * Reads, counts and saves ComponentCustomDefinitionItem rows in the table that DataHelper resolves
 * from the item type. Every select overload ends in the seven-argument
 * SelectComponentCustomDefinitions, which builds the SQL text, binds parameters, maps each row,
 * runs the optional callback and resets change tracking before collecting the item. The Save
 * overloads wrap a single item in a list and end in DataHelper.Save with BeforeSave and AfterSave
 * hooks. The public Save overloads open and commit their own transaction and report failure as a
 * CoreErrorInfo instead of throwing. The startup info given to the constructor is used both when
 * creating new items and when saving.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration
{
	public class SqlComponentCustomDefinitionsRepository : IComponentCustomDefinitionsRepository, IBaseRepository
	{
		/// <summary>
		/// Set only by the one-argument constructor; both NewComponentCustomDefinitionItem and the
		/// save path read it.
		/// </summary>
		private ICoreStartupInfo _CoreStartupInfo;
		#region Generierter Code

		/// <summary>
		/// Builds an unsaved item with a new Guid key from the utils repository, NVarChar as its
		/// default data type, and a sequential number one above the current table maximum.
		/// </summary>
		public ComponentCustomDefinitionItem NewComponentCustomDefinitionItem()
		{
			var newItem = new ComponentCustomDefinitionItem();
			newItem.ComponentCustomDefinitionID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
			newItem.CustomDataType = CommonUtils.EnumToString(CustomDefinitionFieldDataType.NVarChar);
			// isNULL turns the MAX of an empty table into 0, so the first item gets 1; if the
			// highest LFD is 7, the new item gets 8.
			newItem.SequentialNumber = (int)DataRepository.Provider.ExecuteScalar(CommandType.Text, "SELECT isNULL(MAX([LFD]), 0) FROM KONFIG_BASE_CUSTOMDEFINITION") + 1;

			// Applies the startup info's record-control fields to the new item.
			_CoreStartupInfo.AssignRecControlFields(newItem);

			return newItem;
		}
		/// <summary>
		/// Leaves _CoreStartupInfo unassigned.
		/// </summary>
		public SqlComponentCustomDefinitionsRepository()
		{}

		public SqlComponentCustomDefinitionsRepository(ICoreStartupInfo coreStartupInfo)
		{
			_CoreStartupInfo = coreStartupInfo;
		}

		public ILeegooBuilderProvider CurrentProvider
		{
			get { return DataRepository.Provider; }
		}

		///<summary>
		///See <see cref="IComponentCustomDefinitionsRepository.LoadByPrimaryKey"/>.
		///</summary>
		///<returns></returns>
		public ComponentCustomDefinitionItem LoadByPrimaryKey(Guid primaryKeyValue)
		{
			// The filter compares the table-qualified key column with @p1, which
			// PrimaryKeyParameterMapper binds to primaryKeyValue. SingleOrDefault yields null when
			// no row matches.
			return this.SelectComponentCustomDefinitions(
					string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
					null,
					new PrimaryKeyParameterMapper(),
					new Object[] { primaryKeyValue },
					null).SingleOrDefault();
		}
		///<summary>
		///See <see cref="IComponentCustomDefinitionsRepository.SelectComponentCustomDefinitions(string,string,Action{ComponentCustomDefinitionItem})"/>
		///</summary>
		public ComponentCustomDefinitions SelectComponentCustomDefinitions(string @where, string orderby, Action<ComponentCustomDefinitionItem> doForAll)
		{
			// No parameter mapper or values are passed, so the where text must be literal SQL
			// without placeholders; there is no row limit and no control-field join.
			return this.SelectComponentCustomDefinitions(@where, orderby, null, null, doForAll);
		}
		///<summary>
		///See <see cref="IComponentCustomDefinitionsRepository.LoadByPrimaryKey"/>.
		///</summary>
		///<returns></returns>
		public ComponentCustomDefinitionItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
		{
			return this.SelectComponentCustomDefinitions(
					string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
					null,
					new PrimaryKeyParameterMapper(),
					new Object[] { primaryKeyValue },
					null, isQueryControlFields).SingleOrDefault();
		}
		///<summary>
		///See <see cref="IComponentCustomDefinitionsRepository.SelectComponentCustomDefinitions(string,string,Action{ComponentCustomDefinitionItem})"/>
		///</summary>
		public ComponentCustomDefinitions SelectComponentCustomDefinitions(string @where, string orderby, Action<ComponentCustomDefinitionItem> doForAll, bool isQueryControlFields)
		{
			return this.SelectComponentCustomDefinitions(@where, orderby, null, null, doForAll, isQueryControlFields);
		}
		public ComponentCustomDefinitions SelectComponentCustomDefinitions(FilterQueryBuilder fqb, Action<ComponentCustomDefinitionItem> doForAll, bool isQueryControlFields)
		{
			// An unlimited builder maps to -1, which the core overload reads as "no Top clause"; a
			// MaxRowNumber of 50 becomes "Top 50".
			long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;

			return this.SelectComponentCustomDefinitions(
				maxRowNumber,
				fqb.WhereClause,
				fqb.OrderBy,
				fqb.ParamsMapper,
				fqb.ParamsValue,
				doForAll, isQueryControlFields);
		}
		public ComponentCustomDefinitions SelectComponentCustomDefinitions(string @where, string orderby, IParameterMapper parameterMapper, Object[] parameterValues, Action<ComponentCustomDefinitionItem> doForAll, bool isQueryControlFields)
		{
			return this.SelectComponentCustomDefinitions(-1, @where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}
		///<summary>
		///See <see cref="IComponentCustomDefinitionsRepository.SelectComponentCustomDefinitions(string,string,Action{ComponentCustomDefinitionItem})"/>
		///</summary>
		public ComponentCustomDefinitions SelectComponentCustomDefinitions(FilterQueryBuilder fqb, Action<ComponentCustomDefinitionItem> doForAll)
		{
			// Same as the overload above, but always without the control-field join.
			long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;

			return this.SelectComponentCustomDefinitions(
				maxRowNumber,
				fqb.WhereClause,
				fqb.OrderBy,
				fqb.ParamsMapper,
				fqb.ParamsValue,
				doForAll, false);
		}
		///<summary>
		///See <see cref="IComponentCustomDefinitionsRepository.SelectComponentCustomDefinitions(string,string,Action{ComponentCustomDefinitionItem})"/>
		///</summary>
		public ComponentCustomDefinitions SelectComponentCustomDefinitions(string @where, string orderby, IParameterMapper parameterMapper, Object[] parameterValues, Action<ComponentCustomDefinitionItem> doForAll)
		{
			return this.SelectComponentCustomDefinitions(-1, @where, orderby, parameterMapper, parameterValues, doForAll, false);
		}
		///<summary>
		///See <see cref="IComponentCustomDefinitionsRepository.SelectComponentCustomDefinitions(string,string,Action{ComponentCustomDefinitionItem})"/>
		///</summary>
		public ComponentCustomDefinitions SelectComponentCustomDefinitions(long MaxRowNumber, string @where, string orderby, IParameterMapper parameterMapper, Object[] parameterValues, Action<ComponentCustomDefinitionItem> doForAll, bool isQueryControlFields)
		{
			// GetFullMap1 also maps the user-name columns that only the joined query returns, so
			// the same flag must choose both the map and the SQL.
			IRowMapper<ComponentCustomDefinitionItem> map = isQueryControlFields ? ComponentCustomDefinitionItemHelper.GetFullMap1() : ComponentCustomDefinitionItemHelper.GetFullMap();

			ComponentCustomDefinitions componentCustomDefinitions = new ComponentCustomDefinitions();
			LeegooBuilderProvider provider = DataRepository.Provider;

			// The transaction manager is used only to reach the database here; no transaction is
			// begun or committed.
			using (TransactionManager tm = provider.CreateTransaction())
			{
				// The where and orderby strings are inserted as raw SQL after the keywords; null
				// or empty text omits the clause entirely.
				string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				string orderByClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);

				// The control-field query left joins SYS_BENUTZER twice to turn CHG_USER and
				// REC_USER into ModifierName and CreatorName; left joins keep rows whose user
				// columns are null or match no user. Example without control fields, MaxRowNumber
				// 10 and no filter: "Select Top 10 * from dbo.<table>".
				string sqlCommand =  isQueryControlFields ? 
						string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
							MaxRowNumber == -1 ? String.Empty : "Top " + MaxRowNumber.ToString(),
							dbTableName,
							whereClause,
							orderByClause)
					:
						string.Format(@"Select {0} * from dbo.{1}{2}{3}",
							MaxRowNumber == -1 ? String.Empty : "Top " + MaxRowNumber.ToString(),
							dbTableName,
							whereClause,
							orderByClause);
				using (DbCommand dbCommand = tm.Database.GetSqlStringCommand(sqlCommand))
				{
					dbCommand.CommandTimeout = provider.DefaultCommandTimeout;

					if (parameterMapper != null)
					{
						// Null values become DBNull.Value before binding so the command sends SQL
						// NULL for them.
						parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x != null ? x : DBNull.Value).ToArray());
					}

					using (NullableDataReader reader = new NullableDataReader(tm.Database.ExecuteReader(dbCommand)))
					{
						while (reader.Read())
						{
							ComponentCustomDefinitionItem item = map.MapRow(reader);

							// The callback runs before AcceptChanges, so any change it makes
							// counts as part of the loaded state.
							if (doForAll != null) { doForAll(item); }

							// Resets change tracking so the freshly loaded item starts from the
							// values just read.
							item.AcceptChanges();

							componentCustomDefinitions.Add(item);
						}
					}
				}
			}
			return componentCustomDefinitions;
		}

		/// <summary>
		/// Save list of <see cref="ComponentCustomDefinitionItem"/> in an own database transaction.
		/// </summary>
		/// <param name="componentCustomDefinitionItem"></param>
		/// <returns></returns>
		public CoreErrorInfo Save(ComponentCustomDefinitionItem componentCustomDefinitionItem)
		{
			List<ComponentCustomDefinitionItem> componentCustomDefinitions = new List<ComponentCustomDefinitionItem>();
			componentCustomDefinitions.Add(componentCustomDefinitionItem);
			return this.Save(componentCustomDefinitions);
		}
		/// <summary>
		/// Save list of <see cref="ComponentCustomDefinitionItem"/> in an own database transaction.
		/// </summary>
		/// <param name="componentCustomDefinitions"></param>
		/// <returns></returns>
		public CoreErrorInfo Save(IList<ComponentCustomDefinitionItem> componentCustomDefinitions)
		{
			// Stays null on success; a non-null result carries the caught exception.
			CoreErrorInfo result = null;
			using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
			{
				tm.BeginTransaction();
				// An exception from any item rolls back the whole list, and the caller receives it
				// wrapped in CoreErrorInfo rather than thrown.
				try
				{
					this.Save(tm, componentCustomDefinitions);

					tm.Commit();
				}
				catch (Exception ex)
				{
					tm.Rollback();

					result = new CoreErrorInfo(ex);
				}
			}
			return result;
		}
		
		/// <summary>
		/// Save <see cref="ComponentCustomDefinitionItem"/> within the given <see cref="TransactionManager"/>.
		/// </summary>
		/// <param name="trm"></param>
		/// <param name="componentCustomDefinitionItem"></param>
		/// <returns></returns>
		internal void Save(TransactionManager trm, ComponentCustomDefinitionItem componentCustomDefinitionItem)
		{
			List<ComponentCustomDefinitionItem> componentCustomDefinitions = new List<ComponentCustomDefinitionItem>();
			componentCustomDefinitions.Add(componentCustomDefinitionItem);
			this.Save(trm, componentCustomDefinitions);
		}
		/// <summary>
		/// Save list of <see cref="ComponentCustomDefinitionItem"/> and manage <see cref="TransactionManager"/>.
		/// </summary>
		/// <param name="componentCustomDefinitions"></param>
		/// <param name="trm"></param>
		internal void Save(TransactionManager trm, IList<ComponentCustomDefinitionItem> componentCustomDefinitions)
		{
			// Hands the list to DataHelper.Save together with the two hooks, an empty third
			// callback and the startup info. The caller's transaction manager is passed through,
			// so no commit happens here.
			DataHelper.Save<ComponentCustomDefinitionItem>(
				trm, 
				componentCustomDefinitions,
				(tm, p) => this.BeforeSave(tm, p),
				(tm, p) => this.AfterSave(tm, p),
				p => { },
				_CoreStartupInfo);
		}
		/// <summary>
		/// BeforeSave(tm, p) is needed if any deletion is necessary like in SqlRelationsRepository.
		/// </summary>
		/// <param name="tm"></param>
		/// <param name="componentCustomDefinitionItem"></param>
		private void BeforeSave(TransactionManager tm, ComponentCustomDefinitionItem componentCustomDefinitionItem)
		{
			// For a deleted item, the language custom entries tied to its ID are removed in the
			// same transaction.
			if (componentCustomDefinitionItem.State() == ObjectState.Deleted)
			{
				Persistence.SqlClient.System.CustomDefinitions.CommonSqlQueries.DeleteLanguageCustomEntriesByCustomDefinitionId(tm, componentCustomDefinitionItem.ComponentCustomDefinitionID);
			}
		}
		/// <summary>
		/// AfterSave(tm, p) is needed if any deletion is necessary like in SqlRelationsRepository.
		/// </summary>
		/// <param name="tm"></param>
		/// <param name="componentCustomDefinitionItem"></param>
		private void AfterSave(TransactionManager tm, ComponentCustomDefinitionItem componentCustomDefinitionItem)
		{
			// For a modified item whose change tracker holds an original CustomPropertyName,
			// system views that reference the old name under "ConfigurationItem.CustomDefinition"
			// are updated to the new name within the same transaction.
			if (componentCustomDefinitionItem.State() == ObjectState.Modified)
			{
				// replace original values with new ones (if there is any)
				object oldCustomPropertyName;
				if (componentCustomDefinitionItem.ChangeTracker.OriginalValues.TryGetValue("CustomPropertyName", out oldCustomPropertyName))
				{
					Persistence.SqlClient.System.SqlSystemViewsRepository.ReplaceFieldName(tm, "ConfigurationItem.CustomDefinition", componentCustomDefinitionItem.CustomPropertyName, (string)oldCustomPropertyName, this._CoreStartupInfo);
				}
			}
		}

		public Int32 CountComponentCustomDefinitions(FilterQueryBuilder fqb)
		{
			// Only the filter is used for counting; the builder's row limit and ordering are
			// ignored.
			return this.CountComponentCustomDefinitions(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
		}
		///<summary>
		///See <see cref="IComponentCustomDefinitionsRepository.CountComponentCustomDefinitions(String)"/>.
		///</summary>
		///<returns></returns>
		public Int32 CountComponentCustomDefinitions(string @where)
		{
			return CountComponentCustomDefinitions(@where, null, null);
		}
		///<summary>
		///See <see cref="IComponentCustomDefinitionsRepository.CountComponentCustomDefinitions(String,IParameterMapper,Object[])"/>.
		///</summary>
		///<returns></returns>
		public Int32 CountComponentCustomDefinitions(string @where, IParameterMapper parameterMapper, Object[] parameterValues)
		{
			Int32 result = -1;

			LeegooBuilderProvider provider = DataRepository.Provider;

			using (TransactionManager tm = provider.CreateTransaction())
			{
				string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);

				// Wrapping the select in a subquery aliased _main lets the where text refer to
				// _main columns. For example, with where "X=1": "select count(0) from (Select *
				// from dbo.<table> as _main Where X=1) as _sq_".
				string sqlCommand = string.Format(@"select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);
				using (DbCommand dbCommand = tm.Database.GetSqlStringCommand(sqlCommand))
				{
					dbCommand.CommandTimeout = provider.DefaultCommandTimeout;

					// Parameters are bound only when values are supplied; nulls become
					// DBNull.Value as in the select path.
					if (parameterValues != null)
					{
						parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x != null ? x : DBNull.Value).ToArray());
					}
					result = (Int32)tm.Database.ExecuteScalar(dbCommand);
				}
			}
			return result;
		}
		#region Typed Columns

		/// <summary>
		/// The column name for SequentialNumber is resolved once from the item type's metadata.
		/// </summary>
		internal static string dbComponentSequentialNumber = Persistence.Data.DataHelper.GetFieldName(typeof(ComponentCustomDefinitionItem), "SequentialNumber");

		#endregion
		//PrimaryKey ComponentCustomDefinitionID
		private static string dbFieldNamePrimaryKey = Persistence.Data.DataHelper.GetFieldName(typeof(ComponentCustomDefinitionItem), Persistence.Data.DataHelper.KeyPropertiesCache(typeof(ComponentCustomDefinitionItem)).Single().Name);

		#region Helper Methods

		/// <summary>
		/// The table name is resolved once from the item type and is used in every query this class
		/// builds.
		/// </summary>
		private static string dbTableName = Persistence.Data.DataHelper.GetTableName(typeof(ComponentCustomDefinitionItem));
		
		#endregion

		#endregion
	}
}
