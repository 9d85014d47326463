/*
 * Loads and saves project custom values in a SQL Server database through the shared data provider.
 * LoadByProjectID runs one two-statement batch that returns every custom definition with a
 * localized description and then the stored values of one project, and it pairs each definition
 * with its stored value or with a new unsaved item. All select overloads feed the MaxRowNumber
 * overload, which builds SQL from static table and column names plus optional where and order
 * text. Save overloads run DataHelper.Save inside a transaction, and Count wraps the filtered
 * select in a subquery.
 */
#pragma warning disable 1591

using System;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Projects
{
	
	/// <summary>
	///  This class is the Repository class that provides the DataAccess API
	/// </summary>
	public class SqlProjectCustomDefinitionValuesRepository : ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.IProjectCustomDefinitionValuesRepository, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.IBaseRepository
	{
		/// <summary>
		/// Set in OnCreated to the login user ID, or to DBNull.Value when there is no startup info
		/// or the user ID is null.
		/// </summary>
		private object rec_chg_user;
		/// <summary>
		/// Copied once from the provider default at construction and used only by LoadByProjectID;
		/// Select and Count read the provider default again on each call.
		/// </summary>
		private int CommandTimeout;
		/// <summary>
		/// Supplies the fallback language, the record control fields for new items and the context
		/// passed to DataHelper.Save; the parameterless constructor leaves it unassigned.
		/// </summary>
		private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ICoreStartupInfo _CoreStartupInfo;
				
		#region Custom Load
		
				
		/// <summary>
		/// Returns one value item per definition, in definition LFD order; a null or empty language
		/// falls back to the login language of the startup info.
		/// </summary>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValues LoadByProjectID(global::System.Guid projectID, string language) {
			if (string.IsNullOrEmpty(language)) {
				language = _CoreStartupInfo.LoginLanguage;
			}


			// The cast requires the provider's current database to be a SqlDatabase, otherwise it
			// throws InvalidCastException; the connection is opened here and closed by hand after
			// reading.
			Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase database = (Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase)ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider.CurrentDatabase;
			global::System.Data.Common.DbConnection connection = database.CreateConnection();
			connection.Open();


			// The first statement lists every definition regardless of project, left-joined to its
			// translation in @SPRACHE; ISNULL falls back to the raw term, so a definition with
			// TERM_ID X and no translation gets Description X. The second statement returns only
			// this project's values.
			string spName = @"
                select d.*, isNULL(l.TERM, d.term_id) as Description
                    from dbo.KONFIG_PROJEKT_CUSTOMDEFINITION d
                    LEFT OUTER JOIN  dbo.SYS_CUSTOMLOCALISATIONKP k
                    ON k.TERM_ID=d.TERM_ID
                    LEFT OUTER JOIN dbo.SYS_CUSTOMLOCALISATION l
                    ON l.SYS_CUSTOMLOCALISATIONKP_ID=k.SYS_CUSTOMLOCALISATIONKP_ID AND l.SPRACHE=@SPRACHE
                    ORDER BY d.LFD

                select * from KONFIG_PROJEKT_CUSTOMVALUE where  KONFIG_PROJEKT_ID=@KONFIG_PROJEKT_ID";
			
			
			var definitionList = new global::System.Collections.Generic.List<Core.Projects.ProjectCustomDefinitionItem>();
			// Keyed by definition ID through the indexer, so if two value rows share a definition
			// ID the later row replaces the earlier one.
			var valuesDict = new global::System.Collections.Generic.Dictionary<global::System.Guid, Core.Projects.ProjectCustomDefinitionValueItem>();

			using (global::System.Data.Common.DbCommand sp = database.GetSqlStringCommand(spName))
			{
				
				sp.Connection = connection;
				// Uses the timeout captured at construction rather than the provider's current
				// default.
				sp.CommandTimeout = CommandTimeout;
				
				global::System.Data.Common.DbParameter param = null;
				param = sp.CreateParameter();
				param.DbType = global::System.Data.DbType.Guid;
				param.Direction = global::System.Data.ParameterDirection.Input;
				param.ParameterName = "@KONFIG_PROJEKT_ID";
				param.Value = projectID;
				sp.Parameters.Add(param);

				param = sp.CreateParameter();
				param.DbType = global::System.Data.DbType.String;
				param.Direction = global::System.Data.ParameterDirection.Input;
				param.ParameterName = "@SPRACHE";
				param.Value = language;
				sp.Parameters.Add(param);


				using (global::System.Data.IDataReader dataReader = database.ExecuteReader(sp))
				{
					using (ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataReader reader = new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataReader(dataReader))
						{
						while (reader.Read())
						{
							Core.Projects.ProjectCustomDefinitionItem item = new Core.Projects.ProjectCustomDefinitionItem();
							// AcceptChanges right after mapping resets the tracked state, so the
							// freshly loaded definition starts unchanged.
							ProjectCustomDefinitionItemHelper.FullMap2(item, reader);
							Core.ObjectChangeTrackerExtensions.AcceptChanges(item);
							definitionList.Add(item);
						}

						// Value rows are read only when the batch yields a second result set;
						// otherwise valuesDict stays empty and every definition gets a new value
						// item.
						if (reader.NextResult())
						{
						while (reader.Read())
						{
							Core.Projects.ProjectCustomDefinitionValueItem item = new Core.Projects.ProjectCustomDefinitionValueItem();
							ProjectCustomDefinitionValueItemHelper.FullMap(item, reader);
							Core.ObjectChangeTrackerExtensions.AcceptChanges(item);
							valuesDict[item.ProjectCustomDefinitionID] = item;
						}
						}
					}
				}
			}

			connection.Close();
			connection.Dispose();

			var returnValue = new Core.Projects.ProjectCustomDefinitionValues();
			// Walking the definitions keeps LFD order and drops values with no definition; for
			// definitions A and B and stored values for B and C, the result is a new item for A,
			// the stored item for B, and nothing for C.
			foreach (var item in definitionList)
			{
				Core.Projects.ProjectCustomDefinitionValueItem valueItem = null;
				if (valuesDict.TryGetValue(item.ProjectCustomDefinitionID, out valueItem))
				{
					returnValue.Add(valueItem);
				}
				else
				{
					valueItem = NewProjectCustomDefinitionValueItem(projectID);
					returnValue.Add(valueItem);
				}
				// The definition is attached to stored and new items alike, so every returned
				// value carries its definition object.
				valueItem.BeginUpdate();
				valueItem.ProjectCustomDefinitionItem = item;
				valueItem.EndUpdate();
			}
			return returnValue;
		}

		
		/// <summary>
		/// Builds an unsaved value item with a new ID from the utils repository, the given project
		/// ID and the record control fields; nothing reaches the database until Save.
		/// </summary>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValueItem NewProjectCustomDefinitionValueItem(global::System.Guid projectID) {			
			var item = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValueItem();
			item.ProjectCustomValuesItemID = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Repository<Core.ICoreUtilsRepository>().GetNewGuid();
			item.ProjectID = projectID;
			_CoreStartupInfo.AssignRecControlFields(item);

			return item;
		}
		
		#endregion
		
		#region Constructors, Finalizer, Dispose
				
		/// <summary>
		/// Shared by both constructors; the second constructor assigns _CoreStartupInfo first so
		/// the user ID can be read here, while in the parameterless one the null-conditional yields
		/// null and rec_chg_user becomes DBNull.Value.
		/// </summary>
		private void OnCreated()
		{			
			CommandTimeout =  ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider.DefaultCommandTimeout;						
			var coreStartupInfo = _CoreStartupInfo;
			rec_chg_user = coreStartupInfo?.LoginUserID;
			rec_chg_user = rec_chg_user ?? global::System.DBNull.Value;
		}
		
		public SqlProjectCustomDefinitionValuesRepository()
		{		
			OnCreated();
		}
		
		public SqlProjectCustomDefinitionValuesRepository( Core.ICoreStartupInfo coreStartupInfo )
		{
			_CoreStartupInfo = coreStartupInfo;
			OnCreated();
		}
		#endregion

		#region Properties		
		public Core.ILeegooBuilderProvider CurrentProvider
		{
			get
			{
				return ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider;
			}
		}
		#endregion


		/// <summary>
		/// Resolved once per type from the item's metadata; Single throws unless the item type has
		/// exactly one key property, which makes type initialization fail.
		/// </summary>
		private static string dbFieldNamePrimaryKey = Data.DataHelper.GetFieldName(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValueItem), Data.DataHelper.KeyPropertiesCache(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValueItem)).Single().Name);

		private static string dbTableName = Data.DataHelper.GetTableName(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValueItem));

		/// <summary>
		/// Column name mapped to the ProjectCustomDefinitionID property, resolved once like the
		/// fields above.
		/// </summary>
		internal static string dbProjectCustomDefinitionID = Data.DataHelper.GetFieldName(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValueItem), "ProjectCustomDefinitionID");


		#region Find Methods [ Key : PK__KONFIG_P__4CA73EF1F6751A1A ] 
		#region LoadByPrimaryKey

		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValueItem LoadByPrimaryKey(global::System.Guid primaryKeyValue)
		{
			return SelectProjectCustomDefinitionValues(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new Data.PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
		}
		#endregion
		#region LoadByPrimaryKey (Query Controlled Fields)

		/// <summary>
		/// With isQueryControlFields true the row also carries ModifierName and CreatorName from
		/// the user table.
		/// </summary>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValueItem LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields)
		{
			return SelectProjectCustomDefinitionValues(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new Data.PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
		}
		#endregion
		#endregion
		
		
		#region SelectProjectCustomDefinitionValues
		/// <summary>
		/// doForAll runs on each mapped item before AcceptChanges, and null skips it.
		/// </summary>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValues SelectProjectCustomDefinitionValues(string where, string orderby, Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValueItem> doForAll)
		{
			return SelectProjectCustomDefinitionValues(where, orderby, null, null, doForAll);
		}
		

		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValues SelectProjectCustomDefinitionValues(string where, string orderby, Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValueItem> doForAll, bool isQueryControlFields)
		{
			return SelectProjectCustomDefinitionValues(where, orderby, null, null, doForAll, isQueryControlFields);
		}
		#endregion
		
		#region SelectProjectCustomDefinitionValues with Query Builder Filter 
		public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValues SelectProjectCustomDefinitionValues(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.FilterQueryBuilder fqb, global::System.Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValueItem> doForAll,bool isQueryControlFields)
		{
			// An unlimited builder maps to -1, the value the final overload reads as no TOP
			// clause.
			var maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber; 			
			return SelectProjectCustomDefinitionValues(maxRowNumber,fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue,doForAll, isQueryControlFields);
		}
		#endregion
		
		#region SelectProjectCustomDefinitionValues with MapperImplementation for Where parameter & Orderby parameter			                
		public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValues SelectProjectCustomDefinitionValues(string where, string orderby, Microsoft.Practices.EnterpriseLibrary.Data.IParameterMapper parameterMapper, object[] parameterValues, global::System.Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValueItem> doForAll, bool isQueryControlFields)
		{			
			return SelectProjectCustomDefinitionValues(-1, where, orderby, parameterMapper, parameterValues, doForAll,isQueryControlFields);
		}
		#endregion
		
		#region SelectProjectCustomDefinitionValues with Query Builder Filter - No Control Fields

		public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValues SelectProjectCustomDefinitionValues(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.FilterQueryBuilder fqb, global::System.Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValueItem> doForAll)
		{
			var maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber; 			
			return SelectProjectCustomDefinitionValues(maxRowNumber,fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue,doForAll, false);
		}
		#endregion
		
		#region SelectProjectCustomDefinitionValues with MapperImplementation for Where parameter & Orderby parameter			                
		public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValues SelectProjectCustomDefinitionValues(string where, string orderby, Microsoft.Practices.EnterpriseLibrary.Data.IParameterMapper parameterMapper, object[] parameterValues, global::System.Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValueItem> doForAll)
		{			
			return SelectProjectCustomDefinitionValues(-1, where, orderby, parameterMapper, parameterValues, doForAll,false);
		}
		#endregion
		#region SelectProjectCustomDefinitionValues with MapperImplementation for Where parameter & Orderby parameter			                
		public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValues SelectProjectCustomDefinitionValues(
		long MaxRowNumber, 
		string where, string orderby, Microsoft.Practices.EnterpriseLibrary.Data.IParameterMapper parameterMapper, object[] parameterValues, global::System.Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValueItem> doForAll,
		bool isQueryControlFields)
		{

			// The helper must match the columns selected: GetFullMap1 for the query with the two
			// user-name joins, GetFullMap for the plain select.
			var helper = isQueryControlFields ? ProjectCustomDefinitionValueItemHelper.GetFullMap1() : ProjectCustomDefinitionValueItemHelper.GetFullMap();

			var coll = new Core.Projects.ProjectCustomDefinitionValues();
			var dataProvider = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider;
			// Only tm.Database is used here; no transaction is begun.
			using (var tm = dataProvider.CreateTransaction())
			{				
					// The where and orderby text goes into the SQL verbatim, so values belong in
					// parameters bound through the mapper rather than in the text.
					var whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
					var orderByClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
					// With MaxRowNumber 10, table T and where "X=@p1", the plain form becomes
					// "Select Top 10 * from dbo.T Where X=@p1"; the control-field form joins
					// SYS_BENUTZER twice, on CHG_USER and REC_USER, to add the two user names.
					var sql = isQueryControlFields ?string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", (MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber ,dbTableName, whereClause, orderByClause) : 
					string.Format("Select {0} * from dbo.{1}{2}{3}", (MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber , dbTableName, whereClause, orderByClause);
					
					using (var dbcmd = tm.Database.GetSqlStringCommand(sql))
					{
						dbcmd.CommandTimeout = dataProvider.DefaultCommandTimeout; 				
						// The mapper is skipped when null; when one is given, parameterValues must
						// be non-null, and each null value is sent as DBNull.Value.
						if (parameterMapper != null)
							parameterMapper.AssignParameters(dbcmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
						using(var reader = new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataReader(tm.Database.ExecuteReader(dbcmd)))
						{
							
							while (reader.Read())
							{
								var item = helper.MapRow(reader);

								// Changes the callback makes happen before AcceptChanges, so they
								// end up in the accepted state instead of showing as pending
								// edits.
								if (doForAll != null)
									doForAll(item);

								item.AcceptChanges();						
								coll.Add(item);
							}
						}
					}						
											              
			}
			return coll;			   
		}
		#endregion

		#region Save
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo Save(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValueItem projectCustomDefinitionValueItem)
		{
			var projectCustomDefinitionValues = new global::System.Collections.Generic.List<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValueItem>();
			projectCustomDefinitionValues.Add(projectCustomDefinitionValueItem);
			return Save(projectCustomDefinitionValues);
		}
		
		/// <summary>
		/// Returns null on success; any exception rolls back the whole list and comes back wrapped
		/// in CoreErrorInfo instead of being thrown, so all items are committed or none are.
		/// </summary>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo Save(global::System.Collections.Generic.IList<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValueItem> projectCustomDefinitionValues)
		{
			ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo error = null;

			using (var trm = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider.CreateTransaction())
			{
				trm.BeginTransaction();
				try
				{
					Save(trm, projectCustomDefinitionValues);
					trm.Commit();
				}
				catch (global::System.Exception ex)
				{
					trm.Rollback();
					error = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo(ex);
				}
			}
			return error;
		}
		
		/// <summary>
		/// The internal overloads run inside the caller's transaction and neither begin nor commit
		/// it, so the caller owns commit and rollback.
		/// </summary>
		internal void Save (Data.TransactionManager trm, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValueItem projectCustomDefinitionValueItem)
		{
			var projectCustomDefinitionValues = new global::System.Collections.Generic.List<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValueItem>();
			projectCustomDefinitionValues.Add(projectCustomDefinitionValueItem);
			Save(trm, projectCustomDefinitionValues);
		}
		
		internal void Save(Data.TransactionManager trm, global::System.Collections.Generic.IList<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValueItem> projectCustomDefinitionValues)
		{
			// Persists the list through the shared DataHelper.Save with three empty callbacks and
			// the startup info.
			ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.Save(trm, projectCustomDefinitionValues, (tm, p) => 
			{
			},(tm, p) => 
			{
			} ,p => 
			{
			}, _CoreStartupInfo);
		}					
		#endregion
		
		#region Count
		public int CountProjectCustomDefinitionValues(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.FilterQueryBuilder fqb)
		{
			// Only the where clause and parameters are used; the builder's order and row limit do
			// not affect a count.
			return CountProjectCustomDefinitionValues(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
		}
		
		public int CountProjectCustomDefinitionValues(string where)
		{
			return CountProjectCustomDefinitionValues(where, null, null);
		}
		
		public int CountProjectCustomDefinitionValues(string where, Microsoft.Practices.EnterpriseLibrary.Data.IParameterMapper parameterMapper, object[] parameterValues)
		{
			var returnValue = -1;
			var dataProvider = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider;
			using (var tm = dataProvider.CreateTransaction())
			{
				var whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				// The inner select aliases the table as _main so a where clause can refer to it;
				// for where "X=1" the SQL is "select count(0) from (Select * from dbo.T as _main
				// Where X=1) as _sq_".
				var sql =  string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);
					using (var dbcmd = tm.Database.GetSqlStringCommand(sql))
					{
						dbcmd.CommandTimeout = dataProvider.DefaultCommandTimeout; 
						 // The mapper is called whenever parameterValues is non-null, so a values
						 // array has to come with a mapper.
						 if (parameterValues != null)
							parameterMapper.AssignParameters(dbcmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
						// count(0) returns an int, so the unboxing cast matches; returnValue keeps
						// -1 only until this line runs.
						returnValue = (int)tm.Database.ExecuteScalar(dbcmd);
                    }
				}
			return returnValue;
		}
		#endregion
	}
		
}

#pragma warning restore 1591
