/*
 * Reads and writes the custom definition values attached to components, using SQL Server through
 * the Enterprise Library data block. LoadByComponentID runs one batch that returns two result
 * sets: every custom definition with a localized description, then the stored values of one
 * component. It pairs them in memory so that each definition gets a value item. All Select
 * overloads funnel into one method that builds SQL with optional TOP, WHERE and ORDER BY clauses,
 * and the Save and Count overloads follow the same funneling pattern.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration
{
	using global::System;
	using global::System.Data;
	using global::System.Data.Common;
	using global::System.Collections;
	using global::System.Collections.Generic;
	using global::System.Linq;

	using Microsoft.Practices.EnterpriseLibrary.Data;
	using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;



#region SqlComponentCustomDefinitionValuesRepository
public class SqlComponentCustomDefinitionValuesRepository : IComponentCustomDefinitionValuesRepository, IBaseRepository
{
	#region Member Variables
	/// <summary>
	/// Column name mapped from the ComponentCustomDefinitionID property, resolved once when the
	/// type is initialized.
	/// </summary>
	internal static string dbComponentCustomDefinitionID = DataHelper.GetFieldName(typeof(ComponentCustomDefinitionValueItem), "ComponentCustomDefinitionID");
	
	/// <summary>
	/// Single() makes type initialization throw unless the item type declares exactly one key
	/// property; LoadByPrimaryKey builds its WHERE clause from this column.
	/// </summary>
	private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ComponentCustomDefinitionValueItem), DataHelper.KeyPropertiesCache(typeof(ComponentCustomDefinitionValueItem)).Single().Name);
	
	/// <summary>
	/// Table name inserted into every generated Select and Count statement.
	/// </summary>
	private static string dbTableName = DataHelper.GetTableName(typeof(ComponentCustomDefinitionValueItem));
	/// <summary>
	/// Set in OnCreated to the login user ID from startup info, or to DBNull.Value when there is
	/// none.
	/// </summary>
	private object rec_chg_user = null;
	/// <summary>
	/// Copied from the provider default in OnCreated and used only by LoadByComponentID; the Select
	/// and Count methods read the provider default directly.
	/// </summary>
	private int CommandTimeout;
	private ICoreStartupInfo _CoreStartupInfo;
	#endregion
	
	#region Standard - LoadByComponentID(_id)
	/// <summary>
	/// Returns one value item per defined custom definition, in definition order, for the given
	/// component. Definitions without a stored value get a fresh, unsaved item.
	/// </summary>
	public ComponentCustomDefinitionValues LoadByComponentID(Guid componentID, string language)
	{
			// A null or empty language falls back to the login language, which needs the
			// constructor that supplies ICoreStartupInfo.
			if (string.IsNullOrEmpty(language))
			{
				language = _CoreStartupInfo.LoginLanguage;
			}
			#region p.query
			// The cast throws InvalidCastException unless the provider's current database is a
			// SqlDatabase.
			SqlDatabase database = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
			DbConnection connection = database.CreateConnection();
			
			connection.Open();
			
			// The first statement lists all definitions, not just this component's. Because the
			// language test sits in the join condition rather than in WHERE, definitions with no
			// translation are kept and ISNULL falls back to the term_id as Description. The second
			// statement returns only this component's values.
			const string sql = @"
                select d.*, isNULL(l.TERM, d.term_id) as Description
                    from dbo.KONFIG_BASE_CUSTOMDEFINITION d
                    LEFT OUTER JOIN  dbo.SYS_CUSTOMLOCALISATIONKP k
                    ON k.TERM_ID=d.TERM_ID
                    LEFT OUTER JOIN dbo.SYS_CUSTOMLOCALISATION l
                    ON l.SYS_CUSTOMLOCALISATIONKP_ID=k.SYS_CUSTOMLOCALISATIONKP_ID AND l.SPRACHE=@SPRACHE
                    ORDER BY d.LFD

                select * from KONFIG_BASE_CUSTOMVALUE where  KONFIG_BASE_ID=@KONFIG_BASE_ID";
			
			List<ComponentCustomDefinitionItem> componentCustomDefinitions = new List<ComponentCustomDefinitionItem>();
			
			// Keyed by definition ID; if two stored rows share a definition, the later row
			// overwrites the earlier one.
			Dictionary<Guid, ComponentCustomDefinitionValueItem> compCustomValues = new Dictionary<Guid, ComponentCustomDefinitionValueItem>();
			
			#endregion
			
			using (DbCommand cmd = (database.GetSqlStringCommand(sql)))
			{
				cmd.Connection = connection;
				cmd.CommandTimeout = CommandTimeout;
				
				DbParameter p;
				
				// Parameters are bound by name, so their order does not have to match their order
				// in the SQL.
				p = cmd.CreateParameter(); p.DbType = DbType.Guid; p.Direction = ParameterDirection.Input; p.ParameterName = "@KONFIG_BASE_ID"; p.Value = componentID; cmd.Parameters.Add(p);
				p = cmd.CreateParameter(); p.DbType = DbType.String; p.Direction = ParameterDirection.Input; p.ParameterName = "@SPRACHE"; p.Value = language; cmd.Parameters.Add(p);
				
				using (IDataReader reader = database.ExecuteReader(cmd))
				using (NullableDataReader reader2 = new NullableDataReader(reader))
				{
					while (reader2.Read())
					{
						ComponentCustomDefinitionItem def = new ComponentCustomDefinitionItem();
						ComponentCustomDefinitionItemHelper.FullMap2(def, reader2);
						def.AcceptChanges();
						componentCustomDefinitions.Add(def);
					}
					
					// NextResult moves to the values result set; if it is absent, the dictionary
					// stays empty and every definition gets a new item.
					if (reader2.NextResult())
					{
						while (reader2.Read())
						{
							var item = new ComponentCustomDefinitionValueItem();
							item.FullMap(reader2);
							item.AcceptChanges();
							compCustomValues[item.ComponentCustomDefinitionID] = item;
						}
					}
				}
			}
			
			connection.Close();
			connection.Dispose();
			
			var componentCustomDefinitionValues = new ComponentCustomDefinitionValues();
			// Result order follows the definitions' LFD ordering. Example: definitions A, B, C
			// with a stored value only for B give B's loaded item plus new items for A and C.
			foreach (ComponentCustomDefinitionItem def in componentCustomDefinitions)
			{
				ComponentCustomDefinitionValueItem value = null;
				
				if (compCustomValues.TryGetValue(def.ComponentCustomDefinitionID, out value) == true)
				{
					componentCustomDefinitionValues.Add(value);
				}
				else
				{
					value = NewComponentCustomDefinitionValueItem(componentID);
					componentCustomDefinitionValues.Add(value);
				}
				
				value.BeginUpdate();
				
				value.ComponentCustomDefinitionItem = def;
				
				value.EndUpdate();
			}
			
			return componentCustomDefinitionValues;
	}
	
		/// <summary>
		/// Builds an unsaved item with a GUID from ICoreUtilsRepository and the given component ID.
		/// Control fields come from startup info, so this method requires a non-null
		/// _CoreStartupInfo.
		/// </summary>
		public ComponentCustomDefinitionValueItem NewComponentCustomDefinitionValueItem(Guid componentID)
		{
			var componentCustomValuesItem = new ComponentCustomDefinitionValueItem();
			componentCustomValuesItem.ComponentCustomValuesItemID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
			componentCustomValuesItem.ComponentID = componentID;
			_CoreStartupInfo.AssignRecControlFields(componentCustomValuesItem);
			return componentCustomValuesItem;
		}
	#endregion
	
	#region Constructor
	/// <summary>
	/// Leaves _CoreStartupInfo null, so rec_chg_user becomes DBNull.Value and callers must not rely
	/// on startup info.
	/// </summary>
	public SqlComponentCustomDefinitionValuesRepository()
	{
		this.OnCreated();
	}
	
	/// <summary>
	/// Shared by both constructors; in the second one it runs after _CoreStartupInfo is assigned,
	/// so the login user ID is available.
	/// </summary>
	private void OnCreated()
	{
		this.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
		rec_chg_user = _CoreStartupInfo?.LoginUserID;
		this.rec_chg_user = this.rec_chg_user ?? DBNull.Value;
	}
	
	public SqlComponentCustomDefinitionValuesRepository(ICoreStartupInfo coreStartupInfo)
	{
		this._CoreStartupInfo = coreStartupInfo;
		this.OnCreated();
	}

	#endregion

	public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ILeegooBuilderProvider CurrentProvider
	{
		get { return DataRepository.Provider; }
	}
	
	#region LoadByPrimaryKey Methods

	public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ComponentCustomDefinitionValueItem LoadByPrimaryKey( global::System.Guid primaryKeyValue)
	{
		return SelectComponentCustomDefinitionValues(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
	}
	#endregion
	
	#region SelectComponentCustomDefinitionValues methods
	/// <summary>
	/// These convenience overloads fill in a null mapper and values, a row limit of -1, or false
	/// for control fields, then call the seven-argument overload.
	/// </summary>
	public ComponentCustomDefinitionValues SelectComponentCustomDefinitionValues(string where, string orderby, Action<ComponentCustomDefinitionValueItem> doForAll)
	{
		return this.SelectComponentCustomDefinitionValues(where, orderby, null, null, doForAll);
	}
	
	public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ComponentCustomDefinitionValueItem LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields)
	{
		return SelectComponentCustomDefinitionValues(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
	}
	public ComponentCustomDefinitionValues SelectComponentCustomDefinitionValues(string where, string orderby, Action<ComponentCustomDefinitionValueItem> doForAll, bool isQueryControlFields)
	{
		return this.SelectComponentCustomDefinitionValues(where, orderby, null, null, doForAll, isQueryControlFields);
	}

	public ComponentCustomDefinitionValues SelectComponentCustomDefinitionValues(FilterQueryBuilder fqb, Action<ComponentCustomDefinitionValueItem> doForAll, bool isQueryControlFields)
	{
		// An unlimited filter maps to -1, which the core overload treats as no TOP clause.
		long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
		return SelectComponentCustomDefinitionValues(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
	}

	public ComponentCustomDefinitionValues SelectComponentCustomDefinitionValues(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ComponentCustomDefinitionValueItem> doForAll, bool isQueryControlFields)
	{
		return SelectComponentCustomDefinitionValues(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
	}

	public ComponentCustomDefinitionValues SelectComponentCustomDefinitionValues(FilterQueryBuilder fqb, Action<ComponentCustomDefinitionValueItem> doForAll)
	{
		long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
		return SelectComponentCustomDefinitionValues(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
	}

	public ComponentCustomDefinitionValues SelectComponentCustomDefinitionValues(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ComponentCustomDefinitionValueItem> doForAll)
	{
		return SelectComponentCustomDefinitionValues(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
	}

	/// <summary>
	/// A MaxRowNumber of -1 means no row limit; the where and orderby arguments are expected
	/// without their leading keywords.
	/// </summary>
	public ComponentCustomDefinitionValues SelectComponentCustomDefinitionValues(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ComponentCustomDefinitionValueItem> doForAll, bool isQueryControlFields)
	{
		// The control-field map also reads the ModifierName and CreatorName columns that the
		// joined query adds.
		var map = isQueryControlFields ? ComponentCustomDefinitionValueItemHelper.GetFullMap1() : ComponentCustomDefinitionValueItemHelper.GetFullMap();
		var result = new ComponentCustomDefinitionValues();
		var provider = DataRepository.Provider;

		// The transaction manager is used only for its Database here, and BeginTransaction is
		// never called.
		using (var trm = provider.CreateTransaction())
		{
			var whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);

			var orderbyClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);

			// Example without control fields: MaxRowNumber 5, where "X=@p1" and orderby null give
			// "Select Top 5 * from dbo.<table> Where X=@p1". With control fields, SYS_BENUTZER is
			// joined twice to resolve the modifier's and creator's user names.
			var sql = isQueryControlFields ?
				string.Format("Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER\r\n    \t\t   \t\tLeft Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", (MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString()), dbTableName, whereClause, orderbyClause) :
				string.Format("Select {0} * from dbo.{1}{2}{3}", (MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString()), dbTableName, whereClause, orderbyClause);

			using (var cmd = trm.Database.GetSqlStringCommand(sql))
			{
				cmd.CommandTimeout = provider.DefaultCommandTimeout;
				// When a mapper is given, parameterValues must be non-null. Null entries become
				// DBNull.Value because ADO.NET treats a null parameter value as unset.
				if (parameterMapper != null)
				{
					parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
				}
				using (var reader = new NullableDataReader(trm.Database.ExecuteReader(cmd)))
				{
					while (reader.Read())
					{
						// doForAll sees each mapped item before AcceptChanges and before the item
						// is added to the result.
						var item = map.MapRow(reader);
						if (doForAll != null)
						{
							doForAll(item);
						}
						item.AcceptChanges();
						result.Add(item);
					}
				}
			}
		}
		return result;
	}
	
	#endregion
	
	#region Save
	/// <summary>
	/// Wraps the item in a one-element list so all saving goes through the list overload.
	/// </summary>
	public CoreErrorInfo Save(ComponentCustomDefinitionValueItem componentCustomDefinitionValueItem)
	{
		var list = new List<ComponentCustomDefinitionValueItem>();
		list.Add(componentCustomDefinitionValueItem);
		return this.Save(list);
	}

	/// <summary>
	/// Runs the save in its own transaction and returns null on success. On any exception it rolls
	/// back and returns the exception wrapped in CoreErrorInfo instead of rethrowing.
	/// </summary>
	public CoreErrorInfo Save(IList<ComponentCustomDefinitionValueItem> componentCustomDefinitionValues)
	{
		CoreErrorInfo error = null;

		using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
		{
			tm.BeginTransaction();
			
			try
			{
				this.Save(tm, componentCustomDefinitionValues);
				tm.Commit();
			}
			catch (Exception ex)
			{
				tm.Rollback();
				error = new CoreErrorInfo(ex);
			}
		}
		
		return error;
	}
 
	/// <summary>
	/// The internal overloads join the caller's transaction, leaving commit and rollback to that
	/// caller.
	/// </summary>
	internal void Save(TransactionManager trm, ComponentCustomDefinitionValueItem componentCustomDefinitionValueItem)
	{
		var list = new List<ComponentCustomDefinitionValueItem>();
		list.Add(componentCustomDefinitionValueItem);
		this.Save(trm, list);
	}

	internal void Save(TransactionManager trm, IList<ComponentCustomDefinitionValueItem> componentCustomDefinitionValues)
	{
		// The empty callbacks mean no extra work is done per entity around the DataHelper save.
		DataHelper.Save(trm, componentCustomDefinitionValues, (tm, entity) => { }, (tm, entity) => { }, entity => { }, _CoreStartupInfo);
	}
	#endregion
	
	#region Count Methods
	/// <summary>
	/// Row limits and ORDER BY in the filter are ignored, since a count needs neither.
	/// </summary>
	public int CountComponentCustomDefinitionValues(FilterQueryBuilder fqb)
	{
		return this.CountComponentCustomDefinitionValues(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
	}

	public int CountComponentCustomDefinitionValues(string where)
	{
		return CountComponentCustomDefinitionValues(where, null, null);
	}

	public int CountComponentCustomDefinitionValues(string where, IParameterMapper parameterMapper, object[] parameterValues)
	{


		var provider = DataRepository.Provider;

		int result = -1;
		using (var trm = provider.CreateTransaction())
		{
			var whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
			// Example: where "_main.X=@p1" gives "select count(0) from (Select * from dbo.<table>
			// as _main Where _main.X=@p1) as _sq_". The alias lets filters qualify columns with
			// _main.
			var sql = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);

			using (var cmd = trm.Database.GetSqlStringCommand(sql))
			{
				cmd.CommandTimeout = provider.DefaultCommandTimeout;
				// Unlike Select, the guard tests parameterValues, so values without a mapper would
				// throw here, while a mapper without values is skipped.
				if (parameterValues != null)
				{
					parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
				}
				// COUNT returns a SQL int, which matches the direct cast; the initial -1 is always
				// overwritten when the query succeeds.
				result = (int)trm.Database.ExecuteScalar(cmd);
			}
		}
		return result;
	}
	
	#endregion
}
#endregion SqlComponentCustomDefinitionValuesRepository
}
