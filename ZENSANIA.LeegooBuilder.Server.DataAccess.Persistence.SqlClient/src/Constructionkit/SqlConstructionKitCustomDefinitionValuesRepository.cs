/*
 * Loads, selects, counts and saves custom-definition value rows against SQL Server, using the
 * Enterprise Library database of the shared DataRepository.Provider. LoadByConstructionKitID runs
 * one batch with two result sets. It pairs every definition, with its localized description, with
 * the stored value for one kit, and creates a fresh value item where none is stored. All Select
 * overloads funnel into the seven-argument Select, which builds a Top/Where/Order By query and
 * maps rows through a helper mapper; the Count overloads build a similar subquery. Save wraps
 * DataHelper.Save in a transaction and turns any exception into a CoreErrorInfo.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using ZENSANIA.DataTransfer;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Extensions;
using Z.ExtensionMethods;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Constructionkit
{	
	/// <summary>
	/// Represents a DAL-specific repository for ConstructionKitCustomDefinitionValuesRepository
	/// </summary>
	public class SqlConstructionKitCustomDefinitionValuesRepository : IConstructionKitCustomDefinitionValuesRepository
	{			
        /// <summary>
        /// Column name of the definition foreign key, resolved once per type and visible to other
        /// classes in the assembly.
        /// </summary>
        internal static string dbConstructionKitCustomDefinitionID = DataHelper.GetFieldName(typeof(ConstructionKitCustomDefinitionValueItem), "ConstructionKitCustomDefinitionID");
		/// <summary>
		/// Single() requires exactly one key property on the item type; otherwise type
		/// initialization throws and every use of this class fails.
		/// </summary>
		static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ConstructionKitCustomDefinitionValueItem), DataHelper.KeyPropertiesCache(typeof(ConstructionKitCustomDefinitionValueItem)).Single().Name);
		/// <summary>
		/// Table name resolved from the item type; every generated query prefixes it with dbo.
		/// </summary>
		static string dbTableName = DataHelper.GetTableName(typeof(ConstructionKitCustomDefinitionValueItem));
		/// <summary>
		/// Set once in OnCreated to the login user id, or to DBNull.Value when there is none.
		/// </summary>
		object rec_chg_user = null;
		int CommandTimeout;
		/// <summary>
		/// Needed by LoadByConstructionKitID when no language is given and by
		/// NewConstructionKitCustomDefinitionValueItem; the parameterless constructor leaves it
		/// null.
		/// </summary>
		ICoreStartupInfo _CoreStartupInfo;

		/// <summary>
		/// Returns one value item per definition, in the definitions' LFD order, so the result
		/// count equals the definition count. Definitions with no stored value for the kit get a
		/// new, unsaved item.
		/// </summary>
		public ConstructionKitCustomDefinitionValues LoadByConstructionKitID(Guid MasterStructureItemID,string language)
		{
			// Falling back to the login language means a null or empty language also requires
			// _CoreStartupInfo.
			if (string.IsNullOrEmpty(language))
			{
				language = _CoreStartupInfo.LoginLanguage;
			}

			SqlDatabase Db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;

			DbConnection connection = Db.CreateConnection();
			connection.Open();

			// The first statement returns every definition; when no SYS_CUSTOMLOCALISATION row
			// matches @SPRACHE, the left joins yield NULL and isNULL falls back to term_id. The
			// second returns the stored values for the kit, and the reader consumes the sets in
			// this order.
			string sqlStatement = @"
                select d.*, isNULL(l.TERM, d.term_id) as Description
                    from dbo.STAMM_BAUKASTEN_CUSTOMDEFINITION d
                    LEFT OUTER JOIN  dbo.SYS_CUSTOMLOCALISATIONKP k
                    ON k.TERM_ID=d.TERM_ID
                    LEFT OUTER JOIN dbo.SYS_CUSTOMLOCALISATION l
                    ON l.SYS_CUSTOMLOCALISATIONKP_ID=k.SYS_CUSTOMLOCALISATIONKP_ID AND l.SPRACHE=@SPRACHE
                    ORDER BY d.LFD

                select * from STAMM_BAUKASTEN_CUSTOMVALUE where  STAMM_BAUKASTEN_ID=@STAMM_BAUKASTEN_ID";


			// Create Definitions Items

			List<ConstructionKitCustomDefinitionItem> definitions = new List<ConstructionKitCustomDefinitionItem>();

			// Keyed by definition id; if two stored rows share a definition id, the row read later
			// replaces the earlier one.
			Dictionary<Guid, ConstructionKitCustomDefinitionValueItem> valueItemsDic = new Dictionary<Guid, ConstructionKitCustomDefinitionValueItem>();

			using (DbCommand sqlCommand = Db.GetSqlStringCommand(sqlStatement))
            {
                sqlCommand.Connection = connection;
                // The timeout comes from the provider default taken in OnCreated.
                sqlCommand.CommandTimeout = CommandTimeout;
                DbParameter param = sqlCommand.CreateParameter();

				param.DbType = DbType.Guid;
				param.Direction = ParameterDirection.Input;
				param.ParameterName = "@STAMM_BAUKASTEN_ID";
				param.Value = MasterStructureItemID;
				sqlCommand.Parameters.Add(param);
				param = sqlCommand.CreateParameter();
				param.DbType = DbType.String;
				param.Direction = ParameterDirection.Input;
				param.ParameterName = "@SPRACHE";
				param.Value = language;
				sqlCommand.Parameters.Add(param);
				using (IDataReader reader = Db.ExecuteReader(sqlCommand))
				{
					using (NullableDataReader nullReader = new NullableDataReader(reader))
					{
						while (nullReader.Read())
						{
							ConstructionKitCustomDefinitionItem item = new ConstructionKitCustomDefinitionItem();
							ConstructionKitCustomDefinitionItemHelper.FullMap2(item, nullReader);
							// Marks the freshly mapped definition as unchanged, the state it was
							// read in.
							item.AcceptChanges();
							definitions.Add(item);
                        }

						// Without a second result set the dictionary stays empty and every
						// definition gets a new value item.
						if (nullReader.NextResult())
						{
							while (nullReader.Read())
							{
								ConstructionKitCustomDefinitionValueItem valueItem = new ConstructionKitCustomDefinitionValueItem();
								ConstructionKitCustomDefinitionValueItemHelper.FullMap(valueItem, nullReader);
								valueItem.AcceptChanges();
								valueItemsDic[valueItem.ConstructionKitCustomDefinitionID] = valueItem;
							}
						}
					}
				}
            }
            // Closed only after both result sets have been read and the reader disposed.
            connection.Close();
			connection.Dispose();

			ConstructionKitCustomDefinitionValues ret = new ConstructionKitCustomDefinitionValues();

			foreach (ConstructionKitCustomDefinitionItem definitionItem in definitions)
			{
				ConstructionKitCustomDefinitionValueItem valueItem = null;
				if (valueItemsDic.TryGetValue(definitionItem.ConstructionKitCustomDefinitionID, out valueItem))
				{
					ret.Add(valueItem);
				}
				else
				{
					// For example, with three definitions and one stored value, two items come
					// from here, each with a new key.
					valueItem = NewConstructionKitCustomDefinitionValueItem(MasterStructureItemID);
					ret.Add(valueItem);
				}
				// Stored and newly created items alike get their definition attached inside a
				// BeginUpdate/EndUpdate pair.
				valueItem.BeginUpdate();

				valueItem.ConstructionKitCustomDefinitionItem = definitionItem;

				valueItem.EndUpdate();
			}

			return ret;
		}

		/// <summary>
		/// Builds an item that is not yet persisted. Its key comes from
		/// ICoreUtilsRepository.GetNewGuid, and its control fields are filled by the startup info,
		/// which therefore must be set.
		/// </summary>
		public ConstructionKitCustomDefinitionValueItem NewConstructionKitCustomDefinitionValueItem(Guid constructionKitID)
		{
			ConstructionKitCustomDefinitionValueItem item = new ConstructionKitCustomDefinitionValueItem();
		
				item.ConstructionKitCustomValuesItemID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
		
				item.ConstructionKitID = constructionKitID;
				
				
				
				_CoreStartupInfo.AssignRecControlFields(item);

			return item;
		}
		public SqlConstructionKitCustomDefinitionValuesRepository()
		{
			OnCreated();
		}

		/// <summary>
		/// Shared by both constructors, which call it after any startup info has been stored.
		/// </summary>
		private void OnCreated()
        {
            CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
			// The parameterless constructor never assigns _CoreStartupInfo, so it may be null here.
			var loginUserid = _CoreStartupInfo?.LoginUserID;
			this.rec_chg_user = loginUserid;
			this.rec_chg_user = this.rec_chg_user ?? DBNull.Value;
        }

        /// <summary>
        /// Stores the startup info before OnCreated so its login user id can be read there.
        /// </summary>
        public SqlConstructionKitCustomDefinitionValuesRepository(ICoreStartupInfo coreStartupInfo)
		{
			_CoreStartupInfo = coreStartupInfo;
			OnCreated();
		}

		public ILeegooBuilderProvider CurrentProvider
		{
			get
			{
				return DataRepository.Provider;
			}
		}
		
		#region Standard LoadByPrimaryKey methods
	
		public ConstructionKitCustomDefinitionValueItem LoadByPrimaryKey(Guid primaryKeyValue)
		{
			return SelectConstructionKitCustomDefinitionValues(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new[] { (object) primaryKeyValue}, null).SingleOrDefault();
		}

		#endregion

		#region Generic Select methods

		public ConstructionKitCustomDefinitionValues SelectConstructionKitCustomDefinitionValues(string where, string orderby, Action<ConstructionKitCustomDefinitionValueItem> doForAll)
		{
			return SelectConstructionKitCustomDefinitionValues(where, orderby, null, null, doForAll);
		}

		#endregion

		#region Generic Select methods including control fields

		/// <summary>
		/// Same lookup; isQueryControlFields true adds the modifier and creator user names to the
		/// result.
		/// </summary>
		public ConstructionKitCustomDefinitionValueItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
		{
			return SelectConstructionKitCustomDefinitionValues(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new[] { (object) primaryKeyValue}, null, isQueryControlFields).SingleOrDefault();
		}

		public ConstructionKitCustomDefinitionValues SelectConstructionKitCustomDefinitionValues(string where, string orderby, Action<ConstructionKitCustomDefinitionValueItem> doForAll, bool isQueryControlFields)
		{
			return SelectConstructionKitCustomDefinitionValues(where, orderby, null, null, doForAll, isQueryControlFields);
		}

		#endregion

		#region Generic Select methods taking FilterQueryBuilder

		public ConstructionKitCustomDefinitionValues SelectConstructionKitCustomDefinitionValues(FilterQueryBuilder fqb, Action<ConstructionKitCustomDefinitionValueItem> doForAll, bool isQueryControlFields)
		{
			// An unlimited builder maps to -1, which drops the Top clause; MaxRowNumber 50
			// otherwise yields "Select Top 50 ...".
			long maxRowNumber = fqb.MaxRowNumberUnlimited == true ? -1 : fqb.MaxRowNumber;

			return SelectConstructionKitCustomDefinitionValues(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
		}
		
		/// <summary>
		/// Passes -1, so no row limit applies.
		/// </summary>
		public ConstructionKitCustomDefinitionValues SelectConstructionKitCustomDefinitionValues(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConstructionKitCustomDefinitionValueItem> doForAll, bool isQueryControlFields)
		{
			return SelectConstructionKitCustomDefinitionValues(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}
		
		public ConstructionKitCustomDefinitionValues SelectConstructionKitCustomDefinitionValues(FilterQueryBuilder fqb, Action<ConstructionKitCustomDefinitionValueItem> doForAll)
		{
			long maxRowNumber = fqb.MaxRowNumberUnlimited == true ? -1 : fqb.MaxRowNumber;

			return SelectConstructionKitCustomDefinitionValues(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
		}

		/// <summary>
		/// Passes -1 and no control fields.
		/// </summary>
		public ConstructionKitCustomDefinitionValues SelectConstructionKitCustomDefinitionValues(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConstructionKitCustomDefinitionValueItem> doForAll)
		{
			return SelectConstructionKitCustomDefinitionValues(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}

		#endregion

		#region Select methods

		/// <summary>
		///		Called by SelectConstructionKitCustomDefinitionValues methods.
		/// </summary>
		/// <param name="MaxRowNumber">The maximum number of rows to return</param>
		/// <param name="where">SQL WHERE clause content, parameterized via @p1, @p2, ..., @pN</param>
		/// <param name="orderby">SQL ORDER BY clause content</param>		
		/// <param name="parameterMapper">A custom IParameterMapper to apply parameters into the constructed SqlCommand</param>
		/// <param name="parameterValues">Collection of parameter values which maps to the parameterized WHERE clause</param>
		/// <param name="doForAll">Optional delegate to evaluate over each item in the result set</param>
		/// <returns>A collection containing the results of the query, filtered by the provided parameters</returns>
		public ConstructionKitCustomDefinitionValues SelectConstructionKitCustomDefinitionValues(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConstructionKitCustomDefinitionValueItem> doForAll, bool isQueryControlFields)
		{						
			// The control-fields query adds ModifierName and CreatorName columns, so it needs the
			// mapper that reads them.
			IRowMapper<ConstructionKitCustomDefinitionValueItem> rowMapper =
				isQueryControlFields ? ConstructionKitCustomDefinitionValueItemHelper.GetFullMap1()
					: ConstructionKitCustomDefinitionValueItemHelper.GetFullMap();
			
			ConstructionKitCustomDefinitionValues rows = new ConstructionKitCustomDefinitionValues();			
			
			LeegooBuilderProvider provider = DataRepository.Provider;

			// The transaction is never begun; only its Database is used to run the query.
			using (TransactionManager tm = provider.CreateTransaction())
			{				
				// where and orderby are inserted verbatim, so values belong in @pN parameters
				// bound by the mapper.
				string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				string orderByClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);

				// Example: MaxRowNumber 10 and where "X=@p1" give "Select Top 10 * from
				// dbo.<table> Where X=@p1". The control-fields form left-joins SYS_BENUTZER twice,
				// on CHG_USER and REC_USER.
				string query = isQueryControlFields ? string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   				Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",(MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber.ToString(),dbTableName, whereClause, orderByClause)
					: string.Format("Select {0} * from dbo.{1}{2}{3}", (MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderByClause);
        
				using(DbCommand sqlCommand = tm.Database.GetSqlStringCommand(query))
                    {
						sqlCommand.CommandTimeout = provider.DefaultCommandTimeout;						
						// Null parameter values become DBNull.Value. When a mapper is given,
						// parameterValues must not be null.
						if (parameterMapper != null)
                            parameterMapper.AssignParameters(sqlCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
				
				using (var reader = new NullableDataReader(tm.Database.ExecuteReader(sqlCommand)))
					{					
						while (reader.Read())
						{
							ConstructionKitCustomDefinitionValueItem row = rowMapper.MapRow(reader);
							
							// doForAll runs before AcceptChanges, so any change it makes counts as
							// the loaded state.
							if (doForAll != null)
								doForAll(row);

							row.AcceptChanges();
							rows.Add(row);
						}
					}
				}
			}
					
			return rows;
		}

		#endregion

		#region Save methods

		public CoreErrorInfo Save(ConstructionKitCustomDefinitionValueItem constructionKitCustomDefinitionValueItem)
		{
			var constructionKitCustomDefinitionValueItems = new List<ConstructionKitCustomDefinitionValueItem> { constructionKitCustomDefinitionValueItem };

			return Save(constructionKitCustomDefinitionValueItems);
		}

		/// <summary>
		/// Returns null on success. On any exception it rolls back the whole list and returns the
		/// error wrapped in CoreErrorInfo instead of throwing.
		/// </summary>
		public CoreErrorInfo Save(IList<ConstructionKitCustomDefinitionValueItem> constructionKitCustomDefinitionValues)
		{
			CoreErrorInfo ret = null;
			using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
			{
                tm.BeginTransaction();
				try
				{
					Save(tm, constructionKitCustomDefinitionValues);
					tm.Commit();
				}
				catch (Exception ex)
				{
					tm.Rollback();
					ret = new CoreErrorInfo(ex);
				}
			}
			return ret;
		}

		/// <summary>
		/// For callers already inside a transaction: it neither commits nor rolls back, and
		/// exceptions reach the caller.
		/// </summary>
		internal void Save(TransactionManager trm, ConstructionKitCustomDefinitionValueItem constructionKitCustomDefinitionValueItem)
		{
			var constructionKitCustomDefinitionValueItems = new List<ConstructionKitCustomDefinitionValueItem> { constructionKitCustomDefinitionValueItem };

			Save(trm, constructionKitCustomDefinitionValueItems);
		}

		/// <summary>
		/// The three empty delegates mean this repository adds no per-item steps to
		/// DataHelper.Save; the startup info is passed through to it.
		/// </summary>
		internal void Save(TransactionManager trm, IList<ConstructionKitCustomDefinitionValueItem> constructionKitCustomDefinitionValues)
		{
			DataHelper.Save(trm, constructionKitCustomDefinitionValues, 
				delegate(TransactionManager tm, ConstructionKitCustomDefinitionValueItem p) { },
				delegate(TransactionManager tm, ConstructionKitCustomDefinitionValueItem p) { },
				delegate(ConstructionKitCustomDefinitionValueItem p) { }, 
				this._CoreStartupInfo);
		}
		#endregion

		#region Count methods

		public int CountConstructionKitCustomDefinitionValues(FilterQueryBuilder fqb)
		{
			return CountConstructionKitCustomDefinitionValues(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
		}

		public int CountConstructionKitCustomDefinitionValues(string where)
		{
			return CountConstructionKitCustomDefinitionValues(where, null, null);
		}

		public int CountConstructionKitCustomDefinitionValues(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			int retVal = -1;
			LeegooBuilderProvider provider = DataRepository.Provider;

			using (TransactionManager tm = provider.CreateTransaction())
			{
				string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				
				// Example: where "A=@p1" gives "select count(0) from (Select * from dbo.<table> as
				// _main Where A=@p1) as _sq_"; the _main alias lets the where clause qualify its
				// columns.
				string query = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);
                using(DbCommand sqlCommand = tm.Database.GetSqlStringCommand(query))
                    {
						sqlCommand.CommandTimeout = provider.DefaultCommandTimeout;						
						// The mapper is used only when values are given, so a where clause with
						// @pN placeholders needs both a mapper and values.
						if (parameterValues != null)
                            parameterMapper.AssignParameters(sqlCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					
						// count(0) comes back as an int, which the cast unboxes.
						retVal = (int) tm.Database.ExecuteScalar(sqlCommand);
					}
			}
			return retVal;
		}
		#endregion
	}
}
