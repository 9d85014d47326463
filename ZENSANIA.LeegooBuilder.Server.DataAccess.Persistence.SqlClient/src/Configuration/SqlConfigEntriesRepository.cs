/*
 * Reads and writes ConfigEntry rows through Enterprise Library's SqlDatabase, using the shared
 * DataRepository.Provider for connections and timeouts. Most select overloads funnel into one core
 * SelectConfigEntries, which builds SQL from an optional TOP, where and order-by fragments, maps
 * each row, runs an optional per-row callback and accepts the entity's changes. LoadByProposal
 * instead runs its own fixed query for the entries under one proposal. The public Save overloads
 * wrap entries in a list and run DataHelper.Save inside a transaction they begin, commit or roll
 * back themselves, returning error info instead of throwing. Count overloads reuse the same where
 * clause inside a derived table, and the table and key column names are resolved once from
 * ConfigEntry metadata.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using Z.ExtensionMethods;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Extensions;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration
{
	public class SqlConfigEntriesRepository : IConfigEntriesRepository, IBaseRepository
	{
		#region Commandtimeout-defs
		/// <summary>
		/// Set from the provider's DefaultCommandTimeout by OnCreated in both constructors; only
		/// LoadByProposal reads it, while the core select reads the provider's timeout directly.
		/// </summary>
		private int _commandTimeout;
		#endregion
		/// <summary>
		/// Assigned only by the constructor that takes it, so it stays null with the parameterless
		/// constructor; it is passed on to DataHelper.Save.
		/// </summary>
		private ICoreStartupInfo _CoreStartupInfo;
		public IEnumerable<ConfigEntry> LoadByProposal(Guid internalProposalID)
		{
			ConfigEntries resultCollection = new ConfigEntries();
			// The cast throws InvalidCastException if the provider's current database is not a
			// SqlDatabase.
			SqlDatabase database = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
			// Selects every entry whose KONFIG_BASE_ID belongs to a base row with the given
			// KONFIG_BELEG_ID; there is no Order By, so row order is not defined.
			string getByProposal = @"Select * From KONFIG_ENTRY cd
                                                               Where cd.KONFIG_BASE_ID in (SELECT KONFIG_BASE_ID FROM dbo.KONFIG_BASE
                                        Where KONFIG_BELEG_ID=@KONFIG_BELEG_ID)";
			using (DbCommand cmd = database.GetSqlStringCommand(getByProposal))
			{
				cmd.CommandTimeout = _commandTimeout;
				database.AddInParameter(cmd, "@KONFIG_BELEG_ID", global::System.Data.DbType.Guid, internalProposalID);
				using (IDataReader reader = database.ExecuteReader(cmd))
				{
					using (NullableDataReader dataReader = new NullableDataReader(reader))
					{
						while (dataReader.Read())
						{
							ConfigEntry temp = new ConfigEntry();
							ConfigEntryHelper.FullMap(temp, dataReader);
							// Marks the freshly mapped state as the entity's baseline before it is
							// handed out.
							temp.AcceptChanges();
							resultCollection.Add(temp);
						}
					}
				}
			}
			return resultCollection;
		}
		public SqlConfigEntriesRepository()
		{
			OnCreated();
		}
		private void OnCreated()
		{
			_commandTimeout = DataRepository.Provider.DefaultCommandTimeout;
		}
		public SqlConfigEntriesRepository(ICoreStartupInfo coreStartupInfo)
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
		public ConfigEntry LoadByPrimaryKey(global::System.Guid primaryKeyValue)
		{
			// Builds a where clause such as "T.ID=@p1" from the resolved table and key names;
			// SingleOrDefault yields null when no row matches and throws if more than one does.
			return (SelectConfigEntries(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null,
				new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null)).SingleOrDefault();
		}
		public ConfigEntries SelectConfigEntries(string where, string orderby, Action<ConfigEntry> doForAll)
		{
			return SelectConfigEntries(where, orderby, null, null, doForAll);
		}
		public ConfigEntry LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields)
		{
			return (SelectConfigEntries(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null,
				new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields)).SingleOrDefault();
		}
		public ConfigEntries SelectConfigEntries(string where, string orderby, Action<ConfigEntry> doForAll, bool isQueryControlFields)
		{
			return SelectConfigEntries(where, orderby, null, null, doForAll, isQueryControlFields);
		}
		public ConfigEntries SelectConfigEntries(FilterQueryBuilder fqb, Action<ConfigEntry> doForAll, bool isQueryControlFields)
		{
			// An unlimited builder maps to -1, which the core select treats as "no Top clause".
			long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectConfigEntries(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
		}
		public ConfigEntries SelectConfigEntries(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfigEntry> doForAll, bool isQueryControlFields)
		{
			return SelectConfigEntries(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}
		public ConfigEntries SelectConfigEntries(FilterQueryBuilder fqb, Action<ConfigEntry> doForAll)
		{
			long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectConfigEntries(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
		}
		public ConfigEntries SelectConfigEntries(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfigEntry> doForAll)
		{
			return SelectConfigEntries(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}
		/// <summary>
		/// Returns a recordset based upon a ParameterizedSQLStatement.
		/// </summary>
		/// <remarks>
		/// This method uses the SQL Query Builder utility to help build the parameterized SQL statement and parameter value collection.
		/// </remarks>
		/// <param name="where">Parameterized where-clause without the 'Where'. Default: Empty.</param>
		/// <param name="orderby">Parameterized order-by-clause without the 'Order By'. Default: Empty.</param>
		/// <param name="parameterMapper">A <see cref="IParameterMapper"/> that can parameterize the query.</param>
		/// <param name="parameterValues">The parameter values collection.</param>
		/// <param name="doForAll">A action always called for all objects.</param>
		/// <param name="isQueryControlFields">If true, some additional fields are read from SYS_BENUTZER, like CreatorName, ModifierName</param>
		/// <returns>Returns a collection.</returns>
		public ConfigEntries SelectConfigEntries(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfigEntry> doForAll, bool isQueryControlFields)
		{
			// GetFullMap1 is used with the query variant that adds the ModifierName and
			// CreatorName columns; GetFullMap goes with the plain select.
			IRowMapper<ConfigEntry> _fullRowMapper = isQueryControlFields ? ConfigEntryHelper.GetFullMap1() : ConfigEntryHelper.GetFullMap();
			ConfigEntries resultCollection = new ConfigEntries();
			LeegooBuilderProvider provider = DataRepository.Provider;
			// The manager is created but no transaction is begun here; it only supplies the
			// Database used to run the query.
			using (TransactionManager mgr = provider.CreateTransaction())
			{
				string whereClause = (string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where));
				string orderByClause = (string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby));
				// The where and order-by fragments are inserted verbatim. Example: MaxRowNumber
				// 10, where "A=@p1", no order-by gives "Select Top 10 * from dbo.T Where A=@p1".
				// With control fields, two left outer joins to SYS_BENUTZER on CHG_USER and
				// REC_USER add the user names and keep rows with no matching user. The joined
				// table also has columns, so callers should qualify column names in where with the
				// table name.
				string query = isQueryControlFields ?
                    string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", (MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderByClause)
                    : string.Format("Select {0} * from dbo.{1}{2}{3}", (MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderByClause);
				using (DbCommand cmd = mgr.Database.GetSqlStringCommand(query))
				{
					cmd.CommandTimeout = provider.DefaultCommandTimeout;
					if (parameterMapper != null)
						parameterMapper.AssignParameters(cmd, (from x in parameterValues select x ?? DBNull.Value).ToArray());
					using (NullableDataReader reader = new NullableDataReader(mgr.Database.ExecuteReader(cmd)))
					{
						while (reader.Read())
						{
							ConfigEntry temp = _fullRowMapper.MapRow(reader);
							// The callback runs before AcceptChanges, so anything it changes
							// becomes part of the accepted baseline rather than a pending change.
							if (doForAll != null)
								doForAll(temp);
							temp.AcceptChanges();
							resultCollection.Add(temp);
						}
					}
				}
			}
			return resultCollection;
		}
		public CoreErrorInfo Save(ConfigEntry configEntry)
		{
			List<ConfigEntry> coll = new List<ConfigEntry>();
			coll.Add(configEntry);
			return Save(coll);
		}
		/// <summary>
		/// Saves a collection of ConfigEntry implicitly in one transaction.
		/// </summary>
		/// <param name="configEntries">A collection of ConfigEntry to save.</param>
		/// <returns>A CoreErrorInfo describing the error, or null if the save succeeded.</returns>
		public CoreErrorInfo Save(IList<ConfigEntry> configEntries)
		{
			CoreErrorInfo result = null;
			using (TransactionManager mngr = DataRepository.Provider.CreateTransaction())
			{
				// All entries share one transaction: an exception from any of them rolls back the
				// whole batch and is returned as CoreErrorInfo, while success returns null.
				mngr.BeginTransaction();
				try
				{
					Save(mngr, configEntries);
					mngr.Commit();
				}
				catch (global::System.Exception ex)
				{
                    mngr.Rollback();
                    result = new CoreErrorInfo(ex);
				}
			}
			return result;
		}
        /// <summary>
        /// These internal overloads run inside the caller's transaction and neither commit nor roll
        /// back, so the caller controls the unit of work.
        /// </summary>
        internal void Save(TransactionManager trm, ConfigEntry configEntry)
        {
            List<ConfigEntry> coll = new List<ConfigEntry>();
			coll.Add(configEntry);
			Save(trm, coll);
        }
		#region Savemethode
		internal void Save(TransactionManager trm, IList<ConfigEntry> configEntries)
		{
			// Passes empty delegates for all three callback slots, along with the startup info,
			// which is null when the parameterless constructor was used.
			DataHelper.Save<ConfigEntry>(trm, (IEnumerable<ConfigEntry>)configEntries, (tm, p) => { }, (tm, p) => { }, p => { }, _CoreStartupInfo);
		}
		#endregion
        public int CountConfigEntries(FilterQueryBuilder fqb)
        {
			return CountConfigEntries(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }
		public int CountConfigEntries(string where)
		{
			return CountConfigEntries(where, null, null);
		}
		/// <summary>
		/// Counts rows of a dynamic SELECT statement.
		/// </summary>
		/// <param name="where">A dynamic WHERE clause; the "WHERE" will be added automatically.</param>
		/// <param name="parameterMapper">A IParameterMapper introduce parameter values into a parameterized sql statement.</param>
		/// <param name="parameterValues">An array of values suitable to be introduced into a parameterized sql statement.</param>
		/// <returns>Count over resultset from a SELECT statement.</returns>
		public int CountConfigEntries(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			int result = -1;
			LeegooBuilderProvider provider = DataRepository.Provider;
			using (TransactionManager mgr = provider.CreateTransaction())
			{
				string whereClause = (string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where));
				// Wrapping the filtered select in a derived table keeps the caller's where clause
				// identical to the one used by SelectConfigEntries, with the table left
				// unaliased.
				string query = string.Format("select count(0) from (Select * from dbo.{0}{1}) as _sq_", dbTableName, whereClause);
				using (DbCommand cmd = mgr.Database.GetSqlStringCommand(query))
				{
					cmd.CommandTimeout = provider.DefaultCommandTimeout;
					// The guard checks parameterValues, not the mapper, so a mapper must be
					// supplied whenever values are. The scalar is cast straight to int, which
					// overwrites the preset -1.
					if (parameterValues != null)
						parameterMapper.AssignParameters(cmd, (from x in parameterValues select x ?? DBNull.Value).ToArray());
					result = (int)mgr.Database.ExecuteScalar(cmd);
				}
			}
			return result;
		}
		#region DbConstants
		/// <summary>
		/// Single requires ConfigEntry to have exactly one key property; otherwise the static
		/// initializer throws and the type cannot be used.
		/// </summary>
		private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ConfigEntry), DataHelper.KeyPropertiesCache(typeof(ConfigEntry)).Single().Name);
		private static string dbTableName = DataHelper.GetTableName(typeof(ConfigEntry));
		#endregion
	}
}
