/*
 * Reads `RuleConditionAttribute` rows from a SQL Server table, counts them, and saves lists of
 * them in a transaction. Every select and key-lookup overload ends in the seven-argument
 * `SelectRuleConditionAttributes`. That method builds SQL text from caller-supplied where and
 * order-by fragments, binds parameters, maps each row and hands it to an optional callback. Table
 * and key column names are worked out once from the entity type and kept in static fields. Saves
 * run inside a transaction and pass the list to `DataHelper.Save`; any exception is rolled back
 * and returned as a `CoreErrorInfo` instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.Logic
{
	/// <summary>
	///	This class is an implementation of the 'IRuleConditionAttributesRepository' interface and
	///	its purpose is to provide a consumer access to RuleConditionAttribute objects from
	///	the Microsoft SQLServer database. 
	/// </summary>
	public class SqlRuleConditionAttributesRepository : IRuleConditionAttributesRepository, IBaseRepository
	{
		/// <summary>
		/// Set only by the second constructor; the parameterless one leaves it null, and it is
		/// passed as-is to `DataHelper.Save`.
		/// </summary>
		private ICoreStartupInfo _CoreStartupInfo;

		#region Constructors
		public SqlRuleConditionAttributesRepository() { }
		public SqlRuleConditionAttributesRepository(ICoreStartupInfo coreStartupInfo)
		{
			_CoreStartupInfo = coreStartupInfo;
		}
		#endregion
		public ILeegooBuilderProvider CurrentProvider
		{
			get
			{
				// The cast throws `InvalidCastException` if the shared provider does not implement
				// `ILeegooBuilderProvider`.
				return (ILeegooBuilderProvider) DataRepository.Provider;
			}
		}


		/// <summary>
		/// Static, so it is computed once when the type is first used and shared by all instances.
		/// </summary>
		private static string dbTableName = DataHelper.GetTableName(typeof(RuleConditionAttribute));
		/// <summary>
		/// `Single()` requires the entity type to have exactly one key property; zero or several
		/// make type initialization fail.
		/// </summary>
		private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(RuleConditionAttribute), DataHelper.KeyPropertiesCache(typeof(RuleConditionAttribute)).Single().Name);
	#region Custom Methods
		public RuleConditionAttribute LoadByPrimaryKey(global::System.Guid primaryKeyValue)
		{
			// The `@p1` placeholder is bound to the one key value by `PrimaryKeyParameterMapper`.
			// `SingleOrDefault` gives null when no row matches and throws if more than one does.
			return SelectRuleConditionAttributes(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue },null).SingleOrDefault();
		}
	public RuleConditionAttributes SelectRuleConditionAttributes(string where, string orderby, Action<RuleConditionAttribute> doForAll)
		{
			return this.SelectRuleConditionAttributes(where, orderby, null, null, doForAll);
		}
	
		public RuleConditionAttribute LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields)
		{
			// Same lookup, but `isQueryControlFields` picks the query that also returns the
			// modifier and creator user names.
			return SelectRuleConditionAttributes(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue },null, isQueryControlFields).SingleOrDefault();
		}
		public RuleConditionAttributes SelectRuleConditionAttributes(string where, string orderby, Action<RuleConditionAttribute> doForAll, bool isQueryControlFields)
		{
			return this.SelectRuleConditionAttributes(where, orderby, null, null, doForAll, isQueryControlFields);
		}
	/// <summary>
	/// Query with controls fields(Creator, CreatTime, Modifier, ModifyTime)
	/// </summary>
	public RuleConditionAttributes SelectRuleConditionAttributes(FilterQueryBuilder fqb, Action<RuleConditionAttribute> doForAll, bool isQueryControlFields) {
        // A value of -1 tells the worker method to leave out the `Top` clause, so row count is
        // unlimited.
        var rtn = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
        return SelectRuleConditionAttributes(rtn, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
   	}

		/// <summary>
		/// Retrieves RuleConditionAttributes with a filter and a sort expression list(optional).
		/// </summary>
		public RuleConditionAttributes SelectRuleConditionAttributes(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<RuleConditionAttribute> doForAll, bool isQueryControlFields)
		{
			// Passes -1, so no row limit is applied.
			return SelectRuleConditionAttributes(-1, where, orderby, parameterMapper, parameterValues,  doForAll, isQueryControlFields);
		}

        /// <summary>
        /// Query without controls fields(Creator, CreatTime, Modifier, ModifyTime)
        /// </summary>
        public RuleConditionAttributes SelectRuleConditionAttributes(FilterQueryBuilder fqb, Action<RuleConditionAttribute> doForAll) {
            // Same row-limit rule as the overload above, but always without the user-name join.
            var rtn = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;

            return SelectRuleConditionAttributes(rtn, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

		/// <summary>
		/// Retrieves RuleConditionAttributes with a filter and a sort expression list(optional).
		/// </summary>
		public RuleConditionAttributes SelectRuleConditionAttributes(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<RuleConditionAttribute> doForAll)
		{
			return SelectRuleConditionAttributes(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}

		/// <summary>
		/// Retrieves RuleConditionAttributes with a filter and a sort expression list(optional).
		/// </summary>
		public RuleConditionAttributes SelectRuleConditionAttributes(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<RuleConditionAttribute> doForAll, bool isQueryControlFields)
		{
            // The row map must match the columns the SQL below returns; `GetFullMap1` goes with
            // the joined query that adds `ModifierName` and `CreatorName`.
            var map1 = isQueryControlFields ? RuleConditionAttributeHelper.GetFullMap1() : RuleConditionAttributeHelper.GetFullMap();
			var rtnvalue = new RuleConditionAttributes();
			var prv = DataRepository.Provider;
			// The transaction manager is not begun here; it only supplies the `Database` used to
			// run the read.
			using(TransactionManager transactionManager = prv.CreateTransaction())
			{
				// Where and order-by fragments are put into the SQL text unchanged; only
				// `parameterValues` are sent as parameters.
				string whereclause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				string orderbyclause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
				// Example: `MaxRowNumber` 10, where `X=@p1`, no order and no control fields gives
				// `Select Top 10 * from dbo.<table> Where X=@p1`. Left outer joins keep rows whose
				// user ids match no `SYS_BENUTZER` row, with null names.
				string sql = isQueryControlFields ? string.Format("Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER\r\n    \t\t   \t\tLeft Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", MaxRowNumber == -1 ?string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereclause, orderbyclause)
                    : string.Format("Select {0} * from dbo.{1}{2}{3}",MaxRowNumber == -1 ?string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereclause, orderbyclause);
				using(DbCommand dbCommand = transactionManager.Database.GetSqlStringCommand(sql))
				{
					dbCommand.CommandTimeout = prv.DefaultCommandTimeout;
					if(parameterMapper != null)
					{
						// Nulls become `DBNull.Value`, which ADO.NET needs to send SQL NULL.
						// `parameterValues` must be non-null whenever a mapper is given.
						parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x == null ? DBNull.Value : x).ToArray());
					}
					using(NullableDataReader reader = new NullableDataReader(transactionManager.Database.ExecuteReader(dbCommand)))
					{
						while (reader.Read())
						{
							// `doForAll` runs on each mapped item before `AcceptChanges` and
							// before the item joins the result.
							RuleConditionAttribute ruleConditionAttribute = map1.MapRow(reader);
							if(doForAll != null)
							{
								doForAll(ruleConditionAttribute);
							}
							ruleConditionAttribute.AcceptChanges();
							rtnvalue.Add(ruleConditionAttribute);
						}
					}
				}
			}
			return rtnvalue;
		}

		public CoreErrorInfo Save(RuleConditionAttribute ruleConditionAttribute)
		{
			CoreErrorInfo rtn = null;
			var ruleConditionAttributes = new List<RuleConditionAttribute>();
			ruleConditionAttributes.Add(ruleConditionAttribute);
			rtn = Save(ruleConditionAttributes);
			return rtn;
		}

		/// <summary>
		/// Returns null on success, or the wrapped exception after rollback.
		/// </summary>
		public CoreErrorInfo Save(IList<RuleConditionAttribute> ruleConditionAttributes)
		{
			CoreErrorInfo rtn = null;
			using(var tm = DataRepository.Provider.CreateTransaction())
			{
				tm.BeginTransaction();
				try
				{
					Save(tm, ruleConditionAttributes);
					tm.Commit();
				}
				catch (Exception ex)
				{
					// Rollback comes first so no partial save stays in the database before the
					// error is returned.
					tm.Rollback();
					rtn = new CoreErrorInfo(ex);
				}
			}
			return rtn;
		}

		internal void Save(TransactionManager trm, RuleConditionAttribute ruleConditionAttribute)
		{
			var ruleConditionAttributes = new List<RuleConditionAttribute>();
			ruleConditionAttributes.Add(ruleConditionAttribute);
			Save(trm, ruleConditionAttributes);
		}

		internal void Save(TransactionManager trm, IList<RuleConditionAttribute> ruleConditionAttributes)
		{
			// The insert and update hooks, and the last per-item callback, are empty lambdas, so
			// `DataHelper.Save` does no extra per-item work here.
			Action<TransactionManager, RuleConditionAttribute> insertItemMethod = (tm, p) => { };
			Action<TransactionManager, RuleConditionAttribute> updateItemMethod = (tm, p) => { };
			DataHelper.Save(trm, ruleConditionAttributes, insertItemMethod, updateItemMethod, (RuleConditionAttribute p) => { }, this._CoreStartupInfo);
		}

		public int CountRuleConditionAttributes(FilterQueryBuilder fqb) {
           // Row limit and order-by from the builder are not used; only the filter and its
           // parameters count.
           return CountRuleConditionAttributes(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);                                              
      	}

		public int CountRuleConditionAttributes(string where)
		{
			return CountRuleConditionAttributes(where, null, null);
		}

		public int CountRuleConditionAttributes(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			// The -1 is overwritten by the scalar result whenever the query runs without error.
			int rtnValue = -1;
			var prv = DataRepository.Provider;
			using (TransactionManager transactionManager = prv.CreateTransaction())
			{
				string whereclause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				// The inner alias `_main` lets a where clause refer to `_main` columns. Example:
				// where `X=1` gives `select count(0) from (Select * from dbo.<table> as _main
				// Where X=1) as _sq_`.
				string sql = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereclause);
				using (DbCommand dbCommand = transactionManager.Database.GetSqlStringCommand(sql))
				{
					dbCommand.CommandTimeout = prv.DefaultCommandTimeout;
					// Unlike the select, this checks the values rather than the mapper, so a
					// mapper must be given whenever values are.
					if (parameterValues != null)
					{
						parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x == null ? DBNull.Value : x).ToArray());
					}
					// SQL Server returns `count` as an int, so the unboxing cast matches.
					rtnValue = (int)transactionManager.Database.ExecuteScalar(dbCommand);
				}
			}
			return rtnValue;
		}
	#endregion
	} // class SqlRuleConditionAttributesRepository
} // end namespace
