/*
 * Reads and writes the dictionary entries that belong to configurator data cards, using the shared
 * DataRepository provider. Every read overload ends in the seven-argument
 * SelectConfiguratorDataCardDictionary. That method builds a SQL string from an optional row cap,
 * the table name and the where and order clauses, binds the parameters, then maps each row and
 * marks it unchanged before adding it to the result. The public Save overloads open a transaction,
 * commit or roll back, and report failure as a CoreErrorInfo. The internal Save overloads join a
 * transaction the caller supplies. Counting wraps the filtered select in a count subquery.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.SystemModule;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.Dictionary
{
	public class SqlConfiguratorDataCardDictionaryRepository : IConfiguratorDataCardDictionaryRepository, IBaseRepository
	{
		private ICoreStartupInfo _CoreStartupInfo;
		/// <summary>
		/// Column and table names are looked up once per type from
		/// ConfiguratorDataCardDictionaryEntry metadata, not per call.
		/// </summary>
		private static string dbFieldNameDataCardID = DataHelper.GetFieldName(typeof(ConfiguratorDataCardDictionaryEntry), "ConfiguratorDataCardID");
		/// <summary>
		/// Single() throws during type initialization if the entity does not have exactly one key
		/// property, so the repository cannot be used at all in that case.
		/// </summary>
		private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ConfiguratorDataCardDictionaryEntry), DataHelper.KeyPropertiesCache(typeof(ConfiguratorDataCardDictionaryEntry)).Single().Name);
		private static string dbTableName = DataHelper.GetTableName(typeof(ConfiguratorDataCardDictionaryEntry));
		public ConfiguratorDataCardDictionary Load(Guid configuratorDataCardID)
		{
			// The unqualified column with @p1 is filled from the single value in the array; nulls
			// become DBNull further down.
			return SelectConfiguratorDataCardDictionary(dbFieldNameDataCardID + "=@p1", null, new OneParameterMapper(), new object[]
			{
				configuratorDataCardID
			}, null);
		}
		/// <summary>
		/// With this constructor _CoreStartupInfo stays null, and that null is what Save later
		/// passes to DataHelper.Save.
		/// </summary>
		public SqlConfiguratorDataCardDictionaryRepository()
		{
		}
		public SqlConfiguratorDataCardDictionaryRepository(ICoreStartupInfo coreStartupInfo)
		{
			this._CoreStartupInfo = coreStartupInfo;
		}
		/// <summary>
		/// Returns the same static provider that every query and save in this class uses.
		/// </summary>
		public ILeegooBuilderProvider CurrentProvider
		{
			get
			{
				return DataRepository.Provider;
			}
		}
		public ConfiguratorDataCardDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue)
		{
			// The column is prefixed with the table name so the same filter text stays unambiguous
			// in the joined control-field query, which also exposes SYS_BENUTZER columns.
			return this.SelectConfiguratorDataCardDictionary(string.Format("{0}.{1}=@p1", SqlConfiguratorDataCardDictionaryRepository.dbTableName, SqlConfiguratorDataCardDictionaryRepository.dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[]
			{
				primaryKeyValue
			}, null).SingleOrDefault<ConfiguratorDataCardDictionaryEntry>();
		}
		public ConfiguratorDataCardDictionary SelectConfiguratorDataCardDictionary(string where, string orderby, Action<ConfiguratorDataCardDictionaryEntry> doForAll)
		{
			return this.SelectConfiguratorDataCardDictionary(where, orderby, null, null, doForAll);
		}
		/// <summary>
		/// SingleOrDefault gives null when no row matches and throws if the key somehow matches
		/// more than one row.
		/// </summary>
		public ConfiguratorDataCardDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
		{
			return this.SelectConfiguratorDataCardDictionary(string.Format("{0}.{1}=@p1", SqlConfiguratorDataCardDictionaryRepository.dbTableName, SqlConfiguratorDataCardDictionaryRepository.dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[]
			{
				primaryKeyValue
			}, null, isQueryControlFields).SingleOrDefault<ConfiguratorDataCardDictionaryEntry>();
		}
		public ConfiguratorDataCardDictionary SelectConfiguratorDataCardDictionary(string where, string orderby, Action<ConfiguratorDataCardDictionaryEntry> doForAll, bool isQueryControlFields)
		{
			return this.SelectConfiguratorDataCardDictionary(where, orderby, null, null, doForAll, isQueryControlFields);
		}
		public ConfiguratorDataCardDictionary SelectConfiguratorDataCardDictionary(FilterQueryBuilder fqb, Action<ConfiguratorDataCardDictionaryEntry> doForAll, bool isQueryControlFields)
		{
			// A row cap of -1 means no TOP clause in the final query.
			long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1L : fqb.MaxRowNumber;
			return this.SelectConfiguratorDataCardDictionary(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
		}
		public ConfiguratorDataCardDictionary SelectConfiguratorDataCardDictionary(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorDataCardDictionaryEntry> doForAll, bool isQueryControlFields)
		{
			return this.SelectConfiguratorDataCardDictionary(-1L, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}
		public ConfiguratorDataCardDictionary SelectConfiguratorDataCardDictionary(FilterQueryBuilder fqb, Action<ConfiguratorDataCardDictionaryEntry> doForAll)
		{
			long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1L : fqb.MaxRowNumber;
			return this.SelectConfiguratorDataCardDictionary(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
		}
		public ConfiguratorDataCardDictionary SelectConfiguratorDataCardDictionary(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorDataCardDictionaryEntry> doForAll)
		{
			return this.SelectConfiguratorDataCardDictionary(-1L, @where, orderby, parameterMapper, parameterValues, doForAll, false);
		}
		public ConfiguratorDataCardDictionary SelectConfiguratorDataCardDictionary(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorDataCardDictionaryEntry> doForAll, bool isQueryControlFields)
		{
			// The row mapper must match the query shape chosen below, because the control-field
			// query adds ModifierName and CreatorName columns.
			IRowMapper<ConfiguratorDataCardDictionaryEntry> rowMapper = isQueryControlFields ? ConfiguratorDataCardDictionaryEntryHelper.GetFullMap1() : ConfiguratorDataCardDictionaryEntryHelper.GetFullMap();
			ConfiguratorDataCardDictionary configuratorDataCardDictionary = new ConfiguratorDataCardDictionary();
			LeegooBuilderProvider provider = DataRepository.Provider;
			// No transaction is begun here; the manager is only used to reach the Database for the
			// command and reader.
			using (TransactionManager transactionManager = provider.CreateTransaction())
			{
				// For example, "A=@p1" becomes " Where A=@p1", and a null or empty filter adds
				// nothing.
				string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				string orderByClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
				// For example, MaxRowNumber 50 with no filter gives "Select Top 50 * from
				// dbo.<table>". With -1 only a blank stays where TOP would be. The control-field
				// form joins SYS_BENUTZER twice, on CHG_USER and REC_USER. The left outer joins
				// keep rows that have no matching user, leaving those names null.
				string command = isQueryControlFields ? string.Format("Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER\r\n    \t\t   \t\tLeft Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", new object[]
				{
					(MaxRowNumber == -1L) ? string.Empty : ("Top " + MaxRowNumber.ToString()),
					SqlConfiguratorDataCardDictionaryRepository.dbTableName,
					whereClause,
					orderByClause
				}) : string.Format("Select {0} * from dbo.{1}{2}{3}", new object[]
				{
					(MaxRowNumber == -1L) ? string.Empty : ("Top " + MaxRowNumber.ToString()),
					SqlConfiguratorDataCardDictionaryRepository.dbTableName,
					whereClause,
					orderByClause
				});
				using (DbCommand sqlStringCommand = transactionManager.Database.GetSqlStringCommand(command))
				{
					// The timeout comes from the provider, so every query in this class shares it.
					sqlStringCommand.CommandTimeout = provider.DefaultCommandTimeout;
					if (parameterMapper != null)
					{
						// Null values are replaced with DBNull.Value so that ADO.NET sends SQL
						// NULL instead of leaving the parameter unset.
						parameterMapper.AssignParameters(sqlStringCommand, (from x in parameterValues
						select x ?? DBNull.Value).ToArray<object>());
					}
					using (NullableDataReader nullableDataReader = new NullableDataReader(transactionManager.Database.ExecuteReader(sqlStringCommand)))
					{
						while (nullableDataReader.Read())
						{
							ConfiguratorDataCardDictionaryEntry entry = rowMapper.MapRow(nullableDataReader);
							if (doForAll != null)
							{
								// The callback runs before AcceptChanges, so any changes it makes
								// become part of the entry's accepted state rather than pending
								// edits that a later save would write.
								doForAll(entry);
							}
							entry.AcceptChanges<ConfiguratorDataCardDictionaryEntry>();
							// Rows are added in reader order, so the orderby clause decides the
							// order of the dictionary.
							configuratorDataCardDictionary.Add(entry);
						}
					}
				}
			}
			return configuratorDataCardDictionary;
		}
		public CoreErrorInfo Save(ConfiguratorDataCardDictionaryEntry configuratorDataCardDictionaryEntry)
		{
			List<ConfiguratorDataCardDictionaryEntry> list = new List<ConfiguratorDataCardDictionaryEntry>();
			// A single entry is wrapped in a list so that one code path handles both cases.
			list.Add(configuratorDataCardDictionaryEntry);
			return this.Save(list);
		}
		public CoreErrorInfo Save(IList<ConfiguratorDataCardDictionaryEntry> configuratorDataCardDictionary)
		{
			CoreErrorInfo result;
			// The transaction covers the whole list: if one entry fails, none of them are
			// committed.
			using (TransactionManager transactionManager = DataRepository.Provider.CreateTransaction())
			{
				transactionManager.BeginTransaction();
				try
				{
					this.Save(transactionManager, configuratorDataCardDictionary);
					transactionManager.Commit();
					// A null result signals success to the caller.
					result = null;
				}
				catch (Exception exceptionObject)
				{
					// Any exception is rolled back and returned inside CoreErrorInfo instead of
					// being rethrown.
					transactionManager.Rollback();
					result = new CoreErrorInfo(exceptionObject);
				}
			}
			return result;
		}
		/// <summary>
		/// The internal overloads neither commit nor catch; the caller owns the transaction and
		/// gets any exception.
		/// </summary>
		internal void Save(TransactionManager trm, ConfiguratorDataCardDictionaryEntry configuratorDataCardDictionaryEntry)
		{
			List<ConfiguratorDataCardDictionaryEntry> list = new List<ConfiguratorDataCardDictionaryEntry>();
			list.Add(configuratorDataCardDictionaryEntry);
			this.Save(trm, list);
		}
		internal void Save(TransactionManager trm, IList<ConfiguratorDataCardDictionaryEntry> configuratorDataCardDictionary)
		{
			// The three delegates have empty bodies, so this repository adds no steps at those
			// points of DataHelper.Save.
			DataHelper.Save<ConfiguratorDataCardDictionaryEntry>(trm, configuratorDataCardDictionary, delegate(TransactionManager tm, ConfiguratorDataCardDictionaryEntry p)
			{
			}, delegate(TransactionManager tm, ConfiguratorDataCardDictionaryEntry p)
			{
			}, delegate(ConfiguratorDataCardDictionaryEntry p)
			{
			}, this._CoreStartupInfo);
		}
		public int CountConfiguratorDataCardDictionary(FilterQueryBuilder fqb)
		{
			// The row cap and ordering of the builder are ignored, because only the filter and its
			// parameters affect a count.
			return this.CountConfiguratorDataCardDictionary(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
		}
		public int CountConfiguratorDataCardDictionary(string where)
		{
			return this.CountConfiguratorDataCardDictionary(where, null, null);
		}
		public int CountConfiguratorDataCardDictionary(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			int result = -1;
			LeegooBuilderProvider provider = DataRepository.Provider;
			using (TransactionManager transactionManager = provider.CreateTransaction())
			{
				string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				// For example, "A=@p1" gives "select count(0) from (Select * from dbo.<table> as
				// _main Where A=@p1) as _sq_". Because the table is aliased _main, a filter has to
				// use bare columns or _main, not the table-qualified form used in
				// LoadByPrimaryKey.
				string command = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", SqlConfiguratorDataCardDictionaryRepository.dbTableName, whereClause);
				using (DbCommand sqlStringCommand = transactionManager.Database.GetSqlStringCommand(command))
				{
					sqlStringCommand.CommandTimeout = provider.DefaultCommandTimeout;
					// Parameters are bound only when values are supplied; a filter with no
					// placeholders can pass null for both.
					if (parameterValues != null)
					{
						parameterMapper.AssignParameters(sqlStringCommand, (from x in parameterValues
						select x ?? DBNull.Value).ToArray<object>());
					}
					// The -1 set above is always overwritten when the query succeeds; COUNT
					// returns an int, so the cast matches the scalar type.
					result = (int)transactionManager.Database.ExecuteScalar(sqlStringCommand);
				}
			}
			return result;
		}
	}
}
