/*
 * Reads, counts and saves construction kit custom definition rows in the table mapped from
 * ConstructionKitCustomDefinitionItem, using the shared DataRepository provider. Every select
 * overload funnels into the seven-argument SelectConstructionKitCustomDefinitions, which builds
 * the SQL text, binds optional parameters and maps each row into an item. Save overloads wrap
 * items in a list and end in DataHelper.Save, which runs inside a caller-supplied or locally
 * opened transaction with this class's BeforeSave and AfterSave hooks. Table, key and field names
 * are resolved once from the item type into static fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System.CustomDefinitions;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Constructionkit
{
	/// <summary>
	/// Repository for construction kit custom definitions; the startup info given to the
	/// constructor is used when creating new items and passed into saving and system view renaming.
	/// </summary>
	public class SqlConstructionKitCustomDefinitionsRepository : IConstructionKitCustomDefinitionsRepository
	{
		/// <summary>
		/// Stays null when the parameterless constructor is used, yet
		/// NewConstructionKitCustomDefinitionItem dereferences it, so that method needs the other
		/// constructor.
		/// </summary>
		private ICoreStartupInfo _CoreStartupInfo;

		/// <summary>
		/// returns a new instance of ConstructionKitCustomDefinitionItem with default values
		/// </summary>
		public ConstructionKitCustomDefinitionItem NewConstructionKitCustomDefinitionItem()
		{
			// The new item gets a fresh key, NVarChar as its data type, the next sequential number
			// and the record control fields.
			ConstructionKitCustomDefinitionItem constructionKitCustomDefinitionItem = new ConstructionKitCustomDefinitionItem();
			constructionKitCustomDefinitionItem.ConstructionKitCustomDefinitionID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
			constructionKitCustomDefinitionItem.CustomDataType = CommonUtils.EnumToString(CustomDefinitionFieldDataType.NVarChar);
			// The next number is the table's highest LFD plus one, and 1 when the table is empty
			// because isNULL turns the missing maximum into 0; with a highest LFD of 7 the new
			// item gets 8.
			constructionKitCustomDefinitionItem.SequentialNumber = (int)DataRepository.Provider.ExecuteScalar(CommandType.Text, "SELECT isNULL(MAX([LFD]), 0) FROM STAMM_BAUKASTEN_CUSTOMDEFINITION") + 1;

			_CoreStartupInfo.AssignRecControlFields(constructionKitCustomDefinitionItem);

			return constructionKitCustomDefinitionItem;
		}

		public SqlConstructionKitCustomDefinitionsRepository()
		{
		}

		public SqlConstructionKitCustomDefinitionsRepository(ICoreStartupInfo coreStartupInfo)
		{
			_CoreStartupInfo = coreStartupInfo;
		}


		#region Current Provider
		/// <summary>
		/// Exposes the same shared provider that every query in this class uses.
		/// </summary>
		public ILeegooBuilderProvider CurrentProvider
		{
			get
			{
				return DataRepository.Provider;
			}
		}
		#endregion

		#region GetByPrimaryKey methods

		#region ByGuid
		public ConstructionKitCustomDefinitionItem LoadByPrimaryKey(Guid primaryKeyValue)
		{
			return SelectConstructionKitCustomDefinitions(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
		}
		#endregion

		#region Just WHERE > SELECT (Without Parameters)

		public ConstructionKitCustomDefinitions SelectConstructionKitCustomDefinitions(string where, string orderby, Action<ConstructionKitCustomDefinitionItem> doForAll)
		{
			return SelectConstructionKitCustomDefinitions(where, orderby, null, null, doForAll);
		}
		#endregion

		#region LoadByPrimaryKey (with ControlFields)
		/// <summary>
		/// Same lookup as above, but with isQueryControlFields set it also loads creator and
		/// modifier user names.
		/// </summary>
		public ConstructionKitCustomDefinitionItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
		{
			return SelectConstructionKitCustomDefinitions(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
		}
		#endregion

		#region Just WHERE > SELECT (Without Parameters) (with ControlFields)

		public ConstructionKitCustomDefinitions SelectConstructionKitCustomDefinitions(string where, string orderby, Action<ConstructionKitCustomDefinitionItem> doForAll, bool isQueryControlFields)
		{
			return SelectConstructionKitCustomDefinitions(where, orderby, null, null, doForAll, isQueryControlFields);
		}
		#endregion

		#region FilterQueryBuilder (with ControlFields)


		/// <summary>
		/// An unlimited builder becomes -1, the value the core select reads as "no Top clause";
		/// otherwise its MaxRowNumber limits the rows.
		/// </summary>
		public ConstructionKitCustomDefinitions SelectConstructionKitCustomDefinitions(FilterQueryBuilder fqb, Action<ConstructionKitCustomDefinitionItem> doForAll, bool isQueryControlFields)
		{
			long maxRowNum = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectConstructionKitCustomDefinitions(maxRowNum, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
		}
		#endregion

		#region Where + More parameters (with ControlFields)

		public ConstructionKitCustomDefinitions SelectConstructionKitCustomDefinitions(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConstructionKitCustomDefinitionItem> doForAll, bool isQueryControlFields)
		{
			return SelectConstructionKitCustomDefinitions(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields); ;
		}
		#endregion

		#region FilterQueryBuilder
		public ConstructionKitCustomDefinitions SelectConstructionKitCustomDefinitions(FilterQueryBuilder fqb, Action<ConstructionKitCustomDefinitionItem> doForAll)
		{
			long maxRowNum = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectConstructionKitCustomDefinitions(maxRowNum, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
		}
		#endregion

		#region Where + More parameters
		public ConstructionKitCustomDefinitions SelectConstructionKitCustomDefinitions(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConstructionKitCustomDefinitionItem> doForAll)
		{
			return SelectConstructionKitCustomDefinitions(-1, where, orderby, parameterMapper, parameterValues, doForAll, false); ;
		}
		#endregion

		#region SelectConstructionKitCustomDefinitions (TOP parameter, IParameterMapper)


		public ConstructionKitCustomDefinitions SelectConstructionKitCustomDefinitions(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConstructionKitCustomDefinitionItem> doForAll, bool isQueryControlFields)
		{
			// The two row maps differ by whether the query returns the extra ModifierName and
			// CreatorName columns, so the map must match the SQL chosen below.
			IRowMapper<ConstructionKitCustomDefinitionItem> map = isQueryControlFields ?
							ConstructionKitCustomDefinitionItemHelper.GetFullMap1()
							: ConstructionKitCustomDefinitionItemHelper.GetFullMap();
			ConstructionKitCustomDefinitions constructionKitCustomDefinitions = new ConstructionKitCustomDefinitions();
			var provider = DataRepository.Provider;
			using (TransactionManager trm = provider.CreateTransaction())
			{

				string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				string orderClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
				// Both joins are left outer, so a row whose CHG_USER or REC_USER matches no
				// SYS_BENUTZER entry is still returned with a null name.
				var sql = isQueryControlFields ? string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    			   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
				   MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderClause) : string.Format(@"Select {0} * from dbo.{1}{2}{3}",
				   MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderClause);
				using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(sql))
				{
					dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
					if (parameterMapper != null)
					{
						// Null entries are swapped for DBNull.Value so they bind as SQL NULL
						// parameters.
						parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x == null ? DBNull.Value : x).ToArray());
					}
					using (NullableDataReader reader = new NullableDataReader(trm.Database.ExecuteReader(dbCommand)))
					{
						while (reader.Read())
						{
							// Each row is mapped, offered to the optional callback and only then
							// accepted, so edits the callback makes are accepted together with the
							// loaded values before the item joins the result.
							ConstructionKitCustomDefinitionItem constructionKitCustomDefinitionItem = map.MapRow(reader);
							if (doForAll != null)
							{
								doForAll(constructionKitCustomDefinitionItem);
							}
							constructionKitCustomDefinitionItem.AcceptChanges();
							constructionKitCustomDefinitions.Add(constructionKitCustomDefinitionItem);
						}
						// Returning here disposes the reader, command and transaction manager in
						// turn.
						return constructionKitCustomDefinitions;
					}
				}
			}
		}
		#endregion
		#endregion

		/// <summary>
		/// Save a ConstructionKitCustomDefinitionItem with respect to its state
		/// </summary>
		public CoreErrorInfo Save(ConstructionKitCustomDefinitionItem constructionKitCustomDefinitionItem)
		{
			List<ConstructionKitCustomDefinitionItem> items = new List<ConstructionKitCustomDefinitionItem>();
			items.Add(constructionKitCustomDefinitionItem);
			return this.Save(items);
		}

		/// <summary>
		/// Save a list of ConstructionKitCustomDefinitions: Every item will be handled with respect to its state
		/// </summary>
		public CoreErrorInfo Save(IList<ConstructionKitCustomDefinitionItem> constructionKitCustomDefinitions)
		{
			CoreErrorInfo ret = null;
			using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
			{
				trm.BeginTransaction();
				try
				{
					this.Save(trm, constructionKitCustomDefinitions);
					trm.Commit();
				}
				catch (Exception ex)
				{
					trm.Rollback();
					ret = new CoreErrorInfo(ex);
				}
			}
			return ret;
		}

		/// <summary>
		/// Save a ConstructionKitCustomDefinitionItem with respect to its state
		/// </summary>
		internal void Save(TransactionManager trm, ConstructionKitCustomDefinitionItem constructionKitCustomDefinitionItem)
		{
			List<ConstructionKitCustomDefinitionItem> items = new List<ConstructionKitCustomDefinitionItem>();
			items.Add(constructionKitCustomDefinitionItem);
			this.Save(trm, items);
		}

		/// <summary>
		/// Save a list of ConstructionKitCustomDefinitions: Every item will be handled with respect to its state
		/// </summary>
		internal void Save(TransactionManager trm, IList<ConstructionKitCustomDefinitionItem> constructionKitCustomDefinitions)
		{
			// BeforeSave and AfterSave are handed to DataHelper.Save as hooks, the third action
			// does nothing, and the startup info is passed along.
			DataHelper.Save<ConstructionKitCustomDefinitionItem>(trm, constructionKitCustomDefinitions, BeforeSave, AfterSave, (_) => { }, this._CoreStartupInfo);
		}

		/// <summary>
		/// For an item marked deleted, its language custom entries are removed first, on the same
		/// transaction, so they go or stay together with the item.
		/// </summary>
		private void BeforeSave(TransactionManager tm, ConstructionKitCustomDefinitionItem constructionKitCustomDefinitionItem)
		{
			if (constructionKitCustomDefinitionItem.State() == ObjectState.Deleted)
			{
				CommonSqlQueries.DeleteLanguageCustomEntriesByCustomDefinitionId(tm, constructionKitCustomDefinitionItem.ConstructionKitCustomDefinitionID);
			}
		}

		/// <summary>
		/// For a modified item, the recorded original CustomPropertyName is used to rename the
		/// field in the "ConstructionKit.CustomDefinition" system view from the old name to the
		/// current one; when no original value was recorded nothing is renamed.
		/// </summary>
		private void AfterSave(TransactionManager tm, ConstructionKitCustomDefinitionItem constructionKitCustomDefinitionItem)
		{
			// if custompropername changed, we should change the systemview field name.
			if (constructionKitCustomDefinitionItem.State() == ObjectState.Modified)
			{
				object originalCustomPropertyValue = null;
				if (constructionKitCustomDefinitionItem.ChangeTracker.OriginalValues.TryGetValue("CustomPropertyName", out originalCustomPropertyValue))
				{
					SqlSystemViewsRepository.ReplaceFieldName(tm, "ConstructionKit.CustomDefinition", constructionKitCustomDefinitionItem.CustomPropertyName, (string)originalCustomPropertyValue, this._CoreStartupInfo);
				}
			}
		}


		#region Count

		/// <summary>
		/// Counts with the builder's filter and parameters but ignores its row limit and ordering.
		/// </summary>
		public int CountConstructionKitCustomDefinitions(FilterQueryBuilder fqb)
		{
			return CountConstructionKitCustomDefinitions(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
		}

		public int CountConstructionKitCustomDefinitions(string where)
		{
			return CountConstructionKitCustomDefinitions(where, null, null);
		}

		/// <summary>
		/// Count Custom definition
		/// </summary>
		public int CountConstructionKitCustomDefinitions(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			// The initial -1 is always replaced by the scalar result once the query has run.
			int ret = -1;
			var provider = DataRepository.Provider;
			using (TransactionManager trm = provider.CreateTransaction())
			{

				string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				// The filtered select is wrapped in a subquery, and the where text can refer to the
				// table by its name, as in the select methods.
				string sql = string.Format(@"select count(0) from (Select * from dbo.{0}{1}) as _sq_", dbTableName, whereClause);
				using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(sql))
				{
					dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
					// Parameters are bound only when values are supplied; nulls among them become
					// DBNull.Value as in the select.
					if (parameterValues != null)
					{
						parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x == null ? DBNull.Value : x).ToArray());
					}
					// COUNT over the subquery returns an int, so the cast matches the scalar's
					// type.
					ret = (int)trm.Database.ExecuteScalar(dbCommand);
				}
			}
			return ret;
		}
		#endregion

		#region Fields
		internal static string dbConstructionKitSequentialNumber = DataHelper.GetFieldName(typeof(ConstructionKitCustomDefinitionItem), "SequentialNumber");
		/// <summary>
		/// Single requires the item type to have exactly one key property; with none or several,
		/// initializing these statics throws.
		/// </summary>
		private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ConstructionKitCustomDefinitionItem), DataHelper.KeyPropertiesCache(typeof(ConstructionKitCustomDefinitionItem)).Single().Name);
		/// <summary>
		/// The table name is derived from the item type and is the name placed after "dbo." in
		/// every query above.
		/// </summary>
		private static string dbTableName = DataHelper.GetTableName(typeof(ConstructionKitCustomDefinitionItem));
		#endregion
	}
}
