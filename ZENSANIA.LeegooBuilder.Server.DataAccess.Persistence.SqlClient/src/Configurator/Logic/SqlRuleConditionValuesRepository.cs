/*
 * Reads, counts and saves RuleConditionValue rows in a dbo table whose name and key column come
 * from the entity type's metadata. Every select overload ends in the seven-argument
 * SelectRuleConditionValues, which builds the SQL text from caller-supplied where and order-by
 * strings, binds parameters, maps each row, runs an optional callback and collects the results.
 * LoadByPrimaryKey uses that same path with a "@p1" filter. The public Save overloads run in their
 * own transaction and report failure as a returned CoreErrorInfo, while the internal ones join a
 * transaction the caller already holds.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Master;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.Logic
{
    /// <summary>
    /// SqlRuleConditionValuesRepository
    /// </summary>
    public class SqlRuleConditionValuesRepository: IRuleConditionValuesRepository
    {	

		#region Private member variables

		/// <summary>
		/// Set only by the second constructor, so it stays null after the parameterless one; it is
		/// handed on to DataHelper.Save.
		/// </summary>
		private ICoreStartupInfo _CoreStartupInfo = null;

		/// <summary>
		/// Computed once, when the type is first used; Single() requires exactly one key property
		/// on RuleConditionValue, otherwise type initialization fails.
		/// </summary>
		private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(RuleConditionValue), DataHelper.KeyPropertiesCache(typeof(RuleConditionValue)).Single().Name);
		private static string dbTableName = DataHelper.GetTableName(typeof(RuleConditionValue));

		#endregion Private member variables

		#region Instance constructors

		public SqlRuleConditionValuesRepository()
        {
			// No initialization yet...
        }

		public SqlRuleConditionValuesRepository(ICoreStartupInfo coreStartupInfo)
		{
			_CoreStartupInfo = coreStartupInfo;
		}

		#endregion Instance constructors

		# region ILeegooBuilderProvider members

		public ILeegooBuilderProvider CurrentProvider
		{
			// The same static provider that the select, count and save methods read directly.
			get { return global::ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider; }
		}

		#endregion ILeegooBuilderProvider members

		#region Find via PrimaryKey.

        /// <summary>
        /// 	<para>Load an entity by it's PrimaryKey</para>
        /// </summary>
        /// <param name="primaryKeyValue"> The parameter value Id identifies the row to find </param>
		public RuleConditionValue LoadByPrimaryKey(Guid primaryKeyValue)
		{
			// Builds "<table>.<key>=@p1" and binds the Guid through PrimaryKeyParameterMapper;
			// SingleOrDefault gives null when no row matches and throws if more than one row comes
			// back.
			return SelectRuleConditionValues(dbTableName + "." + dbFieldNamePrimaryKey + "=@p1", null, new PrimaryKeyParameterMapper(), new object[]{ primaryKeyValue }, null).SingleOrDefault();
		}
		
		#endregion

		#region SelectXXX Methods

        public RuleConditionValues SelectRuleConditionValues(string where, string orderby, Action<RuleConditionValue> doForAll)
        {
            // No mapper or values are passed, so the where text must not contain parameter
            // placeholders.
            return SelectRuleConditionValues(where, orderby, null, null, doForAll);
        }

        public RuleConditionValue LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            return SelectRuleConditionValues(dbTableName + "." + dbFieldNamePrimaryKey + "=@p1", null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }

        public RuleConditionValues SelectRuleConditionValues(string where, string orderby, Action<RuleConditionValue> doForAll, bool isQueryControlFields)
        {
            return SelectRuleConditionValues(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        public RuleConditionValues SelectRuleConditionValues(FilterQueryBuilder fqb, Action<RuleConditionValue> doForAll, bool isQueryControlFields)
        {
            // A value of -1 tells the core overload to omit the Top clause; for example,
            // MaxRowNumber 50 with the unlimited flag off yields "Select Top 50 ...".
            long maxRowNum = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;

            return SelectRuleConditionValues(maxRowNum, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        public RuleConditionValues SelectRuleConditionValues(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<RuleConditionValue> doForAll, bool isQueryControlFields)
        {
            return SelectRuleConditionValues(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public RuleConditionValues SelectRuleConditionValues(FilterQueryBuilder fqb, Action<RuleConditionValue> doForAll)
        {
            long maxRowNum = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;

            // Same as the overload above, but always uses the plain select without the user-name
            // joins.
            return SelectRuleConditionValues(maxRowNum, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        public RuleConditionValues SelectRuleConditionValues(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<RuleConditionValue> doForAll)
        {
            return SelectRuleConditionValues(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        public RuleConditionValues SelectRuleConditionValues(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<RuleConditionValue> doForAll, bool isQueryControlFields)
        {
            // The mapper must match the column set chosen below, since only the join variant
            // returns ModifierName and CreatorName.
            IRowMapper<RuleConditionValue> rowMapper = isQueryControlFields ? RuleConditionValueHelper.GetFullMap1() : RuleConditionValueHelper.GetFullMap();
            RuleConditionValues ruleConditionValues = new RuleConditionValues();
            LeegooBuilderProvider curProvider = DataRepository.Provider;

            // Only the manager's Database is used here; no transaction is begun for reads.
            using (TransactionManager transactionManager = curProvider.CreateTransaction())
            {
                // Both strings are inserted verbatim into the SQL text, so they must already be
                // valid SQL fragments; an empty or null string drops the clause entirely.
                string whereText = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                string orderBy = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
                // Example: MaxRowNumber 10, where "X=@p1", orderby "Y" gives "Select Top 10 * from
                // dbo.T Where X=@p1 Order By Y". The join variant left-joins SYS_BENUTZER twice,
                // on CHG_USER and REC_USER, so rows with no matching user are kept and get null
                // names.
                string strCmdText = isQueryControlFields ?
                    string.Format(
                    @"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
                        (MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber.ToString(),
                        dbTableName,
                        whereText,
                        orderBy)
                        :
                    string.Format("Select {0} * from dbo.{1}{2}{3}",
                        (MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber.ToString(),
                        dbTableName,
                        whereText,
                        orderBy);

                using (DbCommand dbCommand = transactionManager.Database.GetSqlStringCommand(strCmdText))
                {
                    // Every statement uses the provider's configured timeout instead of the
                    // command default.
                    dbCommand.CommandTimeout = curProvider.DefaultCommandTimeout;

                    // When a mapper is given, parameterValues must be non-null; null entries
                    // become DBNull.Value so they bind as SQL NULL.
                    if (parameterMapper != null)
                    {
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x=> x ?? DBNull.Value).ToArray());
                    }

                    using (NullableDataReader reader = new NullableDataReader(transactionManager.Database.ExecuteReader(dbCommand)))
                    {
                        while (reader.Read())
                        {
                            // Rows are mapped and added in reader order, so the collection keeps
                            // the order-by sequence.
                            RuleConditionValue ruleConditionValue = rowMapper.MapRow(reader);

							// The callback sees each entity after mapping and before AcceptChanges
							// and the Add.
							if (doForAll != null)
								doForAll(ruleConditionValue);

							ruleConditionValue.AcceptChanges();
                            ruleConditionValues.Add(ruleConditionValue);
                        }
                    }

                }
            }

            // An empty collection, never null, is returned when no row matches.
            return ruleConditionValues;
        }

		#endregion SelectXXX Methods

		#region Save Methods

		/// <summary>
		/// Save, including Begin, and Commit transaction.
		/// </summary>
        /// <param name="ruleConditionValue"> Changes to the entity will be saved to the database.</param>
		public CoreErrorInfo Save(RuleConditionValue ruleConditionValue)
		{
			// The single entity is wrapped in a list so it shares the transactional list path.
			var valuesToSave = new List<RuleConditionValue>();
			valuesToSave.Add(ruleConditionValue);

			return Save(valuesToSave);
		}

		/// <summary>
		/// Save, including Begin, and Commit transaction.
		/// </summary>
        /// <param name="ruleConditionValues"> Changes to the entities will be saved to the database.</param>
		public CoreErrorInfo Save(IList<RuleConditionValue> ruleConditionValues)
		{
			CoreErrorInfo coreErrorInfo = null;

			using (TransactionManager transactionManager = DataRepository.Provider.CreateTransaction())
			{
				// Begin, save and commit run in this order; any exception rolls everything back
				// and is returned rather than thrown, so a null result means success.
				transactionManager.BeginTransaction();

				try
				{
					Save(transactionManager, ruleConditionValues);
					transactionManager.Commit();
				}
				catch(Exception e)
				{
					transactionManager.Rollback();
					coreErrorInfo = new CoreErrorInfo(e);
				}
			}

			return coreErrorInfo;
		}

		/// <summary>
		/// Save, the current transaction that is in progress passed as a parameter.
		/// </summary>
		/// <param name="trm">An exsiting transaction is in progress.</param>
        /// <param name="ruleConditionValue"> Changes to the entity will be saved to the database.</param>
		internal void Save(TransactionManager trm, RuleConditionValue ruleConditionValue)
		{
			// Runs inside the caller's transaction; committing or rolling back is left to the
			// caller.
			var list = new List<RuleConditionValue>();
			list.Add(ruleConditionValue);
			this.Save(trm, list);
		}

		/// <summary>
		/// Save, the current transaction that is in progress passed as a parameter.
		/// </summary>
		/// <param name="trm">An exsiting transaction is in progress.</param>
        /// <param name="ruleConditionValues"> Changes to the entities will be saved to the database.</param>
		internal void Save(TransactionManager trm, IList<RuleConditionValue> ruleConditionValues)
		{
			// Empty delegates are passed for DataHelper.Save's three hooks, together with the
			// startup info, which is null when the parameterless constructor was used.
			DataHelper.Save<RuleConditionValue>(trm, ruleConditionValues,
				(tm, p) => { },
				(tm, p) => { },
				p => { },
				this._CoreStartupInfo);
		}

		#endregion Save Methods

		#region Count methods

        public int CountRuleConditionValues(FilterQueryBuilder fqb)
        {
            // Only the filter is used; the builder's row limit and order are irrelevant to a
            // count.
            return CountRuleConditionValues(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        public int CountRuleConditionValues(string where)
		{
			return CountRuleConditionValues(where, null, null);
		}

        
		public int CountRuleConditionValues(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			// Stays -1 only if execution never reaches the scalar assignment.
			int containedRows = -1;
			LeegooBuilderProvider curProvider = DataRepository.Provider;
			
			using (TransactionManager transactionManager = curProvider.CreateTransaction())
			{
				string whereText = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				
				// Example: where "A=1" gives "select count(0) from (Select * from dbo.T as _main
				// Where A=1) as _sq_". Because the table is aliased _main, the where text must use
				// unqualified columns or the _main alias rather than the table name.
				string strCmdText = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereText);
								
				using (DbCommand dbCommand = transactionManager.Database.GetSqlStringCommand(strCmdText))
			    {
					dbCommand.CommandTimeout = curProvider.DefaultCommandTimeout;

					// Here the values decide whether binding happens, so a mapper must be supplied
					// whenever values are.
					if (parameterValues != null)
					{
						parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					}
				
					// COUNT returns an int, so the boxed scalar unboxes directly to int.
					containedRows = (int)transactionManager.Database.ExecuteScalar(dbCommand);
					
				}
			}
			
			return containedRows;
		}

		#endregion Count methods
    }
}
