/*
 * Loads and saves the per-company custom definition values. LoadByCompanyID runs one two-result
 * batch: all definitions with a localized description, then the stored values of one company. It
 * returns one value item per definition, creating unsaved items where none is stored. The Select,
 * Load and Count overloads all build ad-hoc SQL against the table mapped to
 * CompanyCustomDefinitionValueItem. The Save overloads hand the items to DataHelper.Save inside a
 * transaction. The language fallback and NewCompanyCustomDefinitionValueItem dereference
 * _CoreStartupInfo, so they need the constructor that takes an ICoreStartupInfo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using System.Data.Common;


namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AddressData
{
	/// <summary>
	/// This class provides the data access for CompanyCustomDefinitionValueItem objects.
	/// </summary>
	public class SqlCompanyCustomDefinitionValuesRepository  : ICompanyCustomDefinitionValuesRepository
	{
		/// <summary>
		/// Set in OnCreated to the login user ID, or to DBNull.Value when there is no startup info
		/// or its user ID is null.
		/// </summary>
		private object rec_chg_user = null;
		
		/// <summary>
		/// Copied from the provider default in OnCreated and applied only in LoadByCompanyID; the
		/// Select and Count methods read the provider default themselves.
		/// </summary>
		private int CommandTimeout;
		
		/// <summary>
		/// Null when built with the parameterless constructor.
		/// </summary>
		private ICoreStartupInfo _CoreStartupInfo = null;

		/// <summary>
		/// Reads definitions and values in one round trip on a connection opened here. It then
		/// merges them in memory by definition ID, so the result follows the definition order (LFD)
		/// and not the stored value rows.
		/// </summary>
		public CompanyCustomDefinitionValues LoadByCompanyID(Guid CompanyID, string language)
		{
			// A null or empty language falls back to the login language.
			if (string.IsNullOrEmpty(language))
			{
				language = _CoreStartupInfo.LoginLanguage;
			}

			SqlDatabase database = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
			var conn = database.CreateConnection();
			conn.Open();
			// The first result set is not filtered by company: every definition is returned.
			// Description is the term for @SPRACHE, or the raw TERM_ID when no translation row
			// matches.
			const string sql = @"
                select d.*, isNULL(l.TERM, d.term_id) as Description
                    from dbo.STAMM_FIRMA_CUSTOMDEFINITION d
                    LEFT OUTER JOIN  dbo.SYS_CUSTOMLOCALISATIONKP k
                    ON k.TERM_ID=d.TERM_ID
                    LEFT OUTER JOIN dbo.SYS_CUSTOMLOCALISATION l
                    ON l.SYS_CUSTOMLOCALISATIONKP_ID=k.SYS_CUSTOMLOCALISATIONKP_ID AND l.SPRACHE=@SPRACHE   
                    ORDER BY d.LFD

                select * from STAMM_FIRMA_CUSTOMVALUE where  STAMM_FIRMA_ID=@STAMM_FIRMA_ID";
			var itemList = new List<CompanyCustomDefinitionItem>();
			// Keyed by CompanyCustomDefinitionID; if a company had two value rows for one
			// definition, the later row would overwrite the earlier.
			var valueItemDictionay = new Dictionary<Guid, CompanyCustomDefinitionValueItem>();
			using (DbCommand dbCommand = database.GetSqlStringCommand(sql))
			{
				dbCommand.Connection = conn;
				dbCommand.CommandTimeout = this.CommandTimeout;
				DbParameter dbParameter = dbCommand.CreateParameter();
				dbParameter.DbType = DbType.Guid;
				dbParameter.Direction = ParameterDirection.Input;
				dbParameter.ParameterName = "@STAMM_FIRMA_ID";
				dbParameter.Value = CompanyID;
				dbCommand.Parameters.Add(dbParameter);

				dbParameter = dbCommand.CreateParameter();
				dbParameter.DbType = DbType.String;
				dbParameter.Direction = ParameterDirection.Input;
				dbParameter.ParameterName = "@SPRACHE";
				dbParameter.Value = language;
				dbCommand.Parameters.Add(dbParameter);

				using (IDataReader dataReader = database.ExecuteReader(dbCommand))
				{
					using (var reader = new NullableDataReader(dataReader))
					{
						while (reader.Read())
						{
							CompanyCustomDefinitionItem def = new CompanyCustomDefinitionItem();
							CompanyCustomDefinitionItemHelper.FullMap2(def, reader);
							def.AcceptChanges();
							itemList.Add(def);
						}

						// Guarded so that a batch returning only the definition set still yields a
						// list, with every value item newly created.
						if (reader.NextResult())
						{
							while (reader.Read())
							{
								CompanyCustomDefinitionValueItem def = new CompanyCustomDefinitionValueItem();
								CompanyCustomDefinitionValueItemHelper.FullMap(def, reader);
								def.AcceptChanges();
								valueItemDictionay[def.CompanyCustomDefinitionID] = def;
							}
						}
					}
				}
			}
			conn.Close();
			conn.Dispose();
			var valueList = new CompanyCustomDefinitionValues();

			// Stored values whose definition did not appear in the first result set are not
			// included in the returned list.
			foreach (var item in itemList)
			{
				CompanyCustomDefinitionValueItem valueItem = null;
				if (valueItemDictionay.TryGetValue(item.CompanyCustomDefinitionID, out valueItem))
				{
					valueList.Add(valueItem);
				}
				else
				{
					// New items are not written to the database here; they only get an ID, the
					// company and record control fields until someone saves them.
					valueItem = NewCompanyCustomDefinitionValueItem(CompanyID);
					valueList.Add(valueItem);
				}
				valueItem.BeginUpdate();
				// Attaches the definition (with its localized Description) to the value item,
				// whether stored or new.
				valueItem.CompanyCustomDefinitionItem = item;
				valueItem.EndUpdate();
			}
			
			return valueList;
		}

		/// <summary>
		/// Builds an unsaved value item. It takes a fresh key from ICoreUtilsRepository and lets
		/// the startup info fill the record control fields.
		/// </summary>
		public CompanyCustomDefinitionValueItem NewCompanyCustomDefinitionValueItem(Guid CompanyID)
		{

			CompanyCustomDefinitionValueItem companyCustomDefinitionValueItem = new CompanyCustomDefinitionValueItem();
			companyCustomDefinitionValueItem.CompanyCustomValuesItemID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
			companyCustomDefinitionValueItem.InternalCompanyID = CompanyID;
			_CoreStartupInfo.AssignRecControlFields(companyCustomDefinitionValueItem);
			return companyCustomDefinitionValueItem;
		}

		public SqlCompanyCustomDefinitionValuesRepository()
		{
			OnCreated();
		}

		/// <summary>
		/// Runs from both constructors. It reads _CoreStartupInfo, which the parameterless
		/// constructor leaves null, so that path leaves the user ID unset.
		/// </summary>
		private void OnCreated()
		{
			CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
			var bor = _CoreStartupInfo;
			if (bor != null)
			{
				rec_chg_user = bor.LoginUserID;
			}
			// Guarantees a non-null value, so the field is DBNull.Value rather than null when no
			// user is known.
			rec_chg_user = rec_chg_user ?? DBNull.Value;
		}

		public SqlCompanyCustomDefinitionValuesRepository(ICoreStartupInfo coreStartupInfo)
		{
			_CoreStartupInfo = coreStartupInfo;
			OnCreated();
		}

		public ILeegooBuilderProvider CurrentProvider
		{
			get {return DataRepository.Provider;}
		}
		
		/// <summary>
		/// Column names resolved once from the mapping metadata of
		/// CompanyCustomDefinitionValueItem.
		/// </summary>
		internal static string dbCompanyCustomDefinitionID = DataHelper.GetFieldName(typeof (CompanyCustomDefinitionValueItem),"CompanyCustomDefinitionID");
		
		/// <summary>
		/// Single() makes type initialization throw unless the item type has exactly one key
		/// property.
		/// </summary>
		private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof (CompanyCustomDefinitionValueItem), DataHelper.KeyPropertiesCache(typeof(CompanyCustomDefinitionValueItem)).Single().Name);
		
		private static string dbTableName = DataHelper.GetTableName(typeof (CompanyCustomDefinitionValueItem));
		
		public CompanyCustomDefinitionValueItem LoadByPrimaryKey(Guid primaryKeyValue)
		{
			// Builds "Table.Key=@p1" and lets PrimaryKeyParameterMapper bind the value.
			// SingleOrDefault returns null when no row matches and throws if more than one does.
			return SelectCompanyCustomDefinitionValues(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] {primaryKeyValue}, null).SingleOrDefault();
		}

		/// <summary>
		/// No parameter mapper is passed, so the where text must be complete SQL with no
		/// placeholders.
		/// </summary>
		public CompanyCustomDefinitionValues SelectCompanyCustomDefinitionValues(string where, string orderby, Action<CompanyCustomDefinitionValueItem> doForAll)
		{
			return SelectCompanyCustomDefinitionValues(where, orderby, null, null, doForAll);
		}

		public CompanyCustomDefinitionValueItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
		{
			return SelectCompanyCustomDefinitionValues(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] {primaryKeyValue}, null, isQueryControlFields).SingleOrDefault();
		}

		public CompanyCustomDefinitionValues SelectCompanyCustomDefinitionValues(string where, string orderby, Action<CompanyCustomDefinitionValueItem> doForAll, bool isQueryControlFields)
		{
			return SelectCompanyCustomDefinitionValues(where, orderby, null, null, doForAll, isQueryControlFields);
		}

		public CompanyCustomDefinitionValues SelectCompanyCustomDefinitionValues(FilterQueryBuilder fqb, Action<CompanyCustomDefinitionValueItem> doForAll, bool isQueryControlFields)
		{
			// An unlimited builder maps to -1, which the core overload reads as "no TOP clause".
			var MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectCompanyCustomDefinitionValues(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, isQueryControlFields);
		}

		public CompanyCustomDefinitionValues SelectCompanyCustomDefinitionValues(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<CompanyCustomDefinitionValueItem> doForAll, bool isQueryControlFields)
		{
			long _MaxRowNumber = -1;
			return SelectCompanyCustomDefinitionValues(_MaxRowNumber, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}

		public CompanyCustomDefinitionValues SelectCompanyCustomDefinitionValues(FilterQueryBuilder fqb, Action<CompanyCustomDefinitionValueItem> doForAll)
		{
			var MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectCompanyCustomDefinitionValues(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, false);
		}

		public CompanyCustomDefinitionValues SelectCompanyCustomDefinitionValues(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<CompanyCustomDefinitionValueItem> doForAll)
		{
			long _MaxRowNumber = -1;
			return SelectCompanyCustomDefinitionValues(_MaxRowNumber, where, orderby, parameterMapper, parameterValues, doForAll,false);
		}

		/// <summary>
		/// Core select that the other overloads call. The where and orderby strings are inserted
		/// verbatim, so callers must pass valid SQL fragments.
		/// </summary>
		public CompanyCustomDefinitionValues SelectCompanyCustomDefinitionValues(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<CompanyCustomDefinitionValueItem> doForAll, bool isQueryControlFields)
		{
			// The control-field query adds ModifierName and CreatorName columns, which only the
			// GetFullMap1 mapper is chosen to read.
			IRowMapper<CompanyCustomDefinitionValueItem> rowMapper = isQueryControlFields ? CompanyCustomDefinitionValueItemHelper.GetFullMap1() : CompanyCustomDefinitionValueItemHelper.GetFullMap();
			CompanyCustomDefinitionValues _CompanyCustomDefinitionValues = new CompanyCustomDefinitionValues();
			LeegooBuilderProvider database = DataRepository.Provider;
			// The transaction manager is created but no transaction is begun; it is used here only
			// for its Database.
			using (TransactionManager transactionManager = database.CreateTransaction())
			{
				
				string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				string orderByClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);

				// SYS_BENUTZER is joined twice, once on CHG_USER and once on REC_USER, to resolve
				// both user names.
				string formatstring  = isQueryControlFields ?
					@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}" : 
					"Select {0} * from dbo.{1}{2}{3}";
				// Example: MaxRowNumber 10, where "X=1", no orderby and the plain form give
				// "Select Top 10 * from dbo.<table> Where X=1".
				string selectClause = string.Format(formatstring
					,MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber
					,dbTableName
					,whereClause
					,orderByClause);

				using (DbCommand dbCommand = transactionManager.Database.GetSqlStringCommand(selectClause))
				{
					dbCommand.CommandTimeout = database.DefaultCommandTimeout;
					if (parameterMapper != null)
					{
						// Null parameter values become DBNull.Value. When a mapper is given,
						// parameterValues must not be null.
						parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					}
					using (var reader = new NullableDataReader(transactionManager.Database.ExecuteReader(dbCommand)))
					{
						while (reader.Read())
						{
							CompanyCustomDefinitionValueItem item = rowMapper.MapRow(reader);
							// The callback runs before AcceptChanges, so any changes it makes
							// count as the item's loaded state and not as pending changes.
							if (null != doForAll)
							{
								doForAll(item);
							}
							item.AcceptChanges();
							_CompanyCustomDefinitionValues.Add(item);
						}
					}
				}
			}
			return _CompanyCustomDefinitionValues;
		}
		
		public CoreErrorInfo Save(CompanyCustomDefinitionValueItem companyCustomDefinitionValueItem)
		{
			return Save(new List<CompanyCustomDefinitionValueItem>{ companyCustomDefinitionValueItem });
		}
		
		/// <summary>
		/// Runs the batch in its own transaction. On any exception it rolls back and returns the
		/// error as a CoreErrorInfo instead of rethrowing; success returns null.
		/// </summary>
		public CoreErrorInfo Save(IList<CompanyCustomDefinitionValueItem> companyCustomDefinitionValues)
		{
			CoreErrorInfo _result = null;
			using (TransactionManager transactionManager = DataRepository.Provider.CreateTransaction())
			{
				transactionManager.BeginTransaction();
				try
				{
					Save(transactionManager, companyCustomDefinitionValues);
					transactionManager.Commit();
				}
				catch (Exception ex)
				{
					transactionManager.Rollback();
					_result = new CoreErrorInfo(ex);
				}
			}
			return _result;
		}

		internal void Save(TransactionManager trm, CompanyCustomDefinitionValueItem companyCustomDefinitionValueItem)
		{
			Save(trm, new List<CompanyCustomDefinitionValueItem> {companyCustomDefinitionValueItem});
		}
		
		/// <summary>
		/// Saves within the caller's transaction with no-op callbacks; committing or rolling back
		/// is left to the caller.
		/// </summary>
		internal void Save(TransactionManager trm, IList<CompanyCustomDefinitionValueItem> companyCustomDefinitionValues)
		{
			DataHelper.Save(trm
				,companyCustomDefinitionValues
				,(tm, p) =>{}
				,(tm, p) =>{}
				,p => { }
				,_CoreStartupInfo);
		}
		
		public int CountCompanyCustomDefinitionValues(FilterQueryBuilder fqb)
		{
			// The builder's row limit and order are ignored; only its filter and parameters are
			// used.
			return CountCompanyCustomDefinitionValues(fqb.WhereClause, fqb.ParamsMapper, (object[])fqb.ParamsValue);
		}

		public int CountCompanyCustomDefinitionValues(string where)
		{
			return CountCompanyCustomDefinitionValues(where, null, null);
		}

		public int CountCompanyCustomDefinitionValues(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			int _result = -1;
			// create the database access object
			LeegooBuilderProvider database = DataRepository.Provider;
			
			using (TransactionManager transactionManager = database.CreateTransaction())
			{
				
				string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);

				// The table is aliased _main inside the subquery, so a where clause may qualify
				// columns with _main.
				string selectStatement = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);

				using (DbCommand dbCommand = transactionManager.Database.GetSqlStringCommand(selectStatement))
				{
					dbCommand.CommandTimeout = database.DefaultCommandTimeout;
					// Parameters are bound only when parameterValues is non-null; in that case
					// parameterMapper must also be non-null.
					if (parameterValues != null)
					{
						parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					}
					// COUNT returns an int in SQL Server, so the direct cast matches the scalar's
					// type.
					_result = (int) transactionManager.Database.ExecuteScalar(dbCommand);
				}
			}
			return _result;
		}
	}
}
