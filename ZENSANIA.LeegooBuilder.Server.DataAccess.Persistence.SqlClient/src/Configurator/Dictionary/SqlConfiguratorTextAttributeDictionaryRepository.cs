/*
 * Reads, counts and saves ConfiguratorTextAttributeDictionaryEntry rows with hand-built SQL
 * through the shared Data.DataRepository.Provider. Table and column names are resolved once from
 * the entity type into static fields. Every select overload narrows to the seven-argument
 * SelectConfiguratorTextAttributeDictionary, which builds the statement, binds parameters, maps
 * each row and collects the entries into a ConfiguratorTextAttributeDictionary. Saving goes either
 * through a public overload that owns a transaction or through an internal one that joins a
 * caller's TransactionManager, and both end in DataHelper.Save. Counting wraps the same filter in
 * a count subquery.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.Dictionary
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Linq;
	using global::System.Data.Common;

	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

	using Microsoft.Practices.EnterpriseLibrary.Data;

	/// <summary>
	///   Create es provided Class with basic EntityDictionary methods
	/// </summary>
	public class SqlConfiguratorTextAttributeDictionaryRepository : IConfiguratorTextAttributeDictionaryRepository
	{
		/// <summary>
		/// These names are resolved once when the type initializes. The where clauses below are
		/// built from them, so they follow the entity's mapping rather than literal column names.
		/// </summary>
		static string dbFieldNameConfiguratorAttributeID = DataHelper.GetFieldName(typeof(ConfiguratorTextAttributeDictionaryEntry), "ConfiguratorAttributeID");
		static string dbFieldNameLogicAttributeAssignmentsID = DataHelper.GetFieldName(typeof(ConfiguratorTextAttributeDictionaryEntry), "LogicAttributeAssignmentsID");
		/// <summary>
		/// Single requires exactly one key property on the entity type; zero or several would throw
		/// during type initialization and make the whole repository unusable.
		/// </summary>
		static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ConfiguratorTextAttributeDictionaryEntry),
			  DataHelper.KeyPropertiesCache(typeof(ConfiguratorTextAttributeDictionaryEntry)).Single().Name);
		static string dbTableName = DataHelper.GetTableName(typeof(ConfiguratorTextAttributeDictionaryEntry));

		/// <summary>
		/// This value is passed to DataHelper.Save; it stays null when the parameterless
		/// constructor is used.
		/// </summary>
		ICoreStartupInfo _CoreStartupInfo;
		public ConfiguratorTextAttributeDictionary Load(Guid configuratorAttributeID)
		{
			// Filters on one column with a single @p1 placeholder, passed with OneParameterMapper
			// and the one value; no ordering or row limit is applied.
			return this.SelectConfiguratorTextAttributeDictionary(dbFieldNameConfiguratorAttributeID + "=@p1", null,
				new OneParameterMapper(), new object[] { configuratorAttributeID }, null);
		}

		public ConfiguratorTextAttributeDictionary LoadByAttributeRuleAssignment(Guid logicAttributeAssignmentsID)
		{
			return this.SelectConfiguratorTextAttributeDictionary(dbFieldNameLogicAttributeAssignmentsID + "=@p1", null,
				new OneParameterMapper(), new object[] { logicAttributeAssignmentsID }, null);
		}

		public SqlConfiguratorTextAttributeDictionaryRepository() : base()
		{
		}

		public SqlConfiguratorTextAttributeDictionaryRepository(ICoreStartupInfo coreStartupInfo)
		{
			this._CoreStartupInfo = coreStartupInfo;
		}

		public ILeegooBuilderProvider CurrentProvider
		{
			get
			{
				// Returns the process-wide provider, not one tied to this instance or to
				// _CoreStartupInfo.
				return Data.DataRepository.Provider;
			}
		}

		public ConfiguratorTextAttributeDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue)
		{
			// The key column is qualified with the table name so the filter stays unambiguous when
			// the control-field variant joins SYS_BENUTZER twice. SingleOrDefault yields null when
			// no row matches and throws if more than one does.
			return this.SelectConfiguratorTextAttributeDictionary(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null,
				new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
		}

		public ConfiguratorTextAttributeDictionary SelectConfiguratorTextAttributeDictionary(string where, string orderby,
			Action<ConfiguratorTextAttributeDictionaryEntry> doForAll)
		{
			return SelectConfiguratorTextAttributeDictionary(where, orderby, null, null, doForAll);
		}

		public ConfiguratorTextAttributeDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
		{
			return this.SelectConfiguratorTextAttributeDictionary(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null,
				new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
		}

		public ConfiguratorTextAttributeDictionary SelectConfiguratorTextAttributeDictionary(string where, string orderby,
			Action<ConfiguratorTextAttributeDictionaryEntry> doForAll, bool isQueryControlFields)
		{
			return SelectConfiguratorTextAttributeDictionary(where, orderby, null, null, doForAll, isQueryControlFields);
		}

		public ConfiguratorTextAttributeDictionary SelectConfiguratorTextAttributeDictionary(FilterQueryBuilder fqb,
			Action<ConfiguratorTextAttributeDictionaryEntry> doForAll, bool isQueryControlFields)
		{
			// -1 is the value the core overload reads as no row limit.
			long rowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectConfiguratorTextAttributeDictionary(rowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper,
				fqb.ParamsValue, doForAll, isQueryControlFields);
		}

		public ConfiguratorTextAttributeDictionary SelectConfiguratorTextAttributeDictionary(string where, string orderby,
			IParameterMapper parameterMapper, object[] parameterValues,
			Action<ConfiguratorTextAttributeDictionaryEntry> doForAll, bool isQueryControlFields)
		{
			return SelectConfiguratorTextAttributeDictionary(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}

		public ConfiguratorTextAttributeDictionary SelectConfiguratorTextAttributeDictionary(FilterQueryBuilder fqb,
			Action<ConfiguratorTextAttributeDictionaryEntry> doForAll)
		{
			long rowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectConfiguratorTextAttributeDictionary(rowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper,
				fqb.ParamsValue, doForAll, false);
		}

		public ConfiguratorTextAttributeDictionary SelectConfiguratorTextAttributeDictionary(string where, string orderby,
			IParameterMapper parameterMapper, object[] parameterValues,
			Action<ConfiguratorTextAttributeDictionaryEntry> doForAll)
		{
			return SelectConfiguratorTextAttributeDictionary(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}

		/// <summary>
		/// Every other select overload ends here. A MaxRowNumber of -1 means no TOP clause.
		/// </summary>
		public ConfiguratorTextAttributeDictionary SelectConfiguratorTextAttributeDictionary(long MaxRowNumber, string where, string orderby,
			IParameterMapper parameterMapper, object[] parameterValues,
			Action<ConfiguratorTextAttributeDictionaryEntry> doForAll, bool isQueryControlFields)
		{
			// The mapper must match the query shape chosen below: GetFullMap1 also reads
			// CreatorName and ModifierName, which only the joined query supplies.
			var entityMap = isQueryControlFields ? ConfiguratorTextAttributeDictionaryEntryHelper.GetFullMap1() : ConfiguratorTextAttributeDictionaryEntryHelper.GetFullMap();
			var configuratorTextAttributeDictionary = new ConfiguratorTextAttributeDictionary();

			var provider = Data.DataRepository.Provider;
			using (var trm = provider.CreateTransaction())
			{
				// where and orderby are raw SQL fragments inserted as given, so values belong in
				// parameterValues rather than in these strings.
				string whereStatement = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				string orderbyStatement = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
				// Example: with T standing for dbTableName, MaxRowNumber 10, where X=@p1 and no
				// orderby give Select Top 10 * from dbo.T Where X=@p1 on the plain path. The
				// control-field path left joins SYS_BENUTZER on CHG_USER and REC_USER, so rows
				// without a matching user still appear, with null names.
				string sqlQuery = isQueryControlFields ?
					string.Format("Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER\r\n    \t\t   \t\tLeft Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", (MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString()), dbTableName, whereStatement, orderbyStatement) :
				string.Format("Select {0} * from dbo.{1}{2}{3}", (MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString()), dbTableName, whereStatement, orderbyStatement);
				using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(sqlQuery))
				{
					dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
					if (parameterMapper != null)
					{
						// Null entries become DBNull.Value so that the provider sends them as SQL
						// NULL.
						parameterMapper.AssignParameters(dbCommand, parameterValues.Select<object, object>(x => x ?? DBNull.Value).ToArray<object>());
					}

					using (NullableDataReader reader = new NullableDataReader(trm.Database.ExecuteReader(dbCommand)))
					{
						while (reader.Read())
						{
							ConfiguratorTextAttributeDictionaryEntry tmpbt = entityMap.MapRow(reader);
							// The callback runs on each entry before AcceptChanges and before it
							// is added to the dictionary, so edits it makes are already in place
							// when AcceptChanges is called.
							if (doForAll != null)
							{
								doForAll(tmpbt);
							}
							tmpbt.AcceptChanges();
							configuratorTextAttributeDictionary.Add(tmpbt);
						}
						// This return happens inside the using blocks, so the reader, command and
						// transaction manager are disposed after the result is built. An empty
						// result set returns an empty dictionary.
						return configuratorTextAttributeDictionary;
					}
				}
			}
		}

		#region Save
		/// <summary>
		/// Wraps the single entry in a list and uses the list overload, so it shares the same
		/// transaction and error handling.
		/// </summary>
		public CoreErrorInfo Save(ConfiguratorTextAttributeDictionaryEntry configuratorTextAttributeDictionaryEntry)
		{
			var dataList = new List<ConfiguratorTextAttributeDictionaryEntry>();
			dataList.Add(configuratorTextAttributeDictionaryEntry);

			return Save(dataList);
		}

		public CoreErrorInfo Save(IList<ConfiguratorTextAttributeDictionaryEntry> configuratorTextAttributeDictionary)
		{
			// Stays null on success; callers detect failure by a non-null result rather than by an
			// exception.
			CoreErrorInfo ret = null;
			using (var trm = DataRepository.Provider.CreateTransaction())
			{
				trm.BeginTransaction();
				try
				{
					Save(trm, configuratorTextAttributeDictionary);
					trm.Commit();
				}
				catch (Exception ex)
				{
					// Any exception rolls back every entry in the list together and is turned into
					// a CoreErrorInfo instead of propagating.
					trm.Rollback();
					ret = new CoreErrorInfo(ex);
				}
			}
			return ret;
		}

		/// <summary>
		/// The internal overloads take an existing TransactionManager and neither begin nor commit
		/// it, so another repository can include these rows in its own transaction.
		/// </summary>
		internal void Save(TransactionManager trm, ConfiguratorTextAttributeDictionaryEntry configuratorTextAttributeDictionaryEntry)
		{
			var dataList = new List<ConfiguratorTextAttributeDictionaryEntry>();
			dataList.Add(configuratorTextAttributeDictionaryEntry);
			Save(trm, dataList);
		}

		internal void Save(TransactionManager trm, IList<ConfiguratorTextAttributeDictionaryEntry> configuratorTextAttributeDictionary)
		{
			// The three empty lambdas pass no extra work to DataHelper.Save for this entity.
			DataHelper.Save(trm, configuratorTextAttributeDictionary, (tm, p) => { }, (tm, p) => { }, (p) => { }, _CoreStartupInfo);
		}
		#endregion

		#region Count
		/// <summary>
		/// Uses only the filter and parameters of fqb. Its row limit and ordering are ignored, so
		/// the count covers every matching row.
		/// </summary>
		public int CountConfiguratorTextAttributeDictionary(FilterQueryBuilder fqb)
		{
			return CountConfiguratorTextAttributeDictionary(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
		}

		public int CountConfiguratorTextAttributeDictionary(string where)
		{
			return CountConfiguratorTextAttributeDictionary(where, null, null);
		}

		public int CountConfiguratorTextAttributeDictionary(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			int count = -1;
			var provider = Data.DataRepository.Provider;
			using (var trm = provider.CreateTransaction())
			{
				string whereStatement = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				// Example: where X=@p1 gives select count(0) from (Select * from dbo.T as _main
				// Where X=@p1) as _sq_, so a where clause may refer to the table by the alias
				// _main.
				string sqlQuery = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereStatement);
				using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(sqlQuery))
				{
					dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
					// Parameters are bound only when values are given. Unlike the select path, the
					// check is on parameterValues, so a mapper passed with null values is ignored.
					if (parameterValues != null)
					{
						parameterMapper.AssignParameters(dbCommand, parameterValues.Select<object, object>(x => x ?? DBNull.Value).ToArray<object>());
					}
					// count(0) returns an int in SQL Server, so the direct cast matches. The
					// initial -1 is overwritten whenever the query succeeds.
					count = (int)trm.Database.ExecuteScalar(dbCommand);
				}
			}
			return count;
		}
		#endregion
	}
}
