/*
 * Loads, counts and saves ElementDictionaryEntry rows in a SQL table whose table and key column
 * names are read once from the entity's metadata. Every select overload ends in the seven-argument
 * SelectElementDictionaryEntries, which builds a "Select [Top n]" text, binds parameters, maps
 * each row, runs an optional callback on it and accepts its changes. The list Save runs
 * DataHelper.Save inside its own transaction and reports any exception as a CoreErrorInfo after a
 * rollback. The internal Save overloads instead work inside a transaction the caller already
 * holds. Counting wraps the filtered select in a subquery.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary
{
	using global::System;
	using global::System.Data;
	using global::System.Data.Common;
	using global::System.Collections;
	using global::System.Collections.Generic;
	using global::System.Linq;
	using Microsoft.Practices.EnterpriseLibrary.Data;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
	// using ZENSANIA.LeegooBuilder.DataTransfer;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

	/// <summary>
	/// Is the provider-specific repository class for the ElementDictionaryEntries class.
	/// </summary>
	public partial class SqlElementDictionaryEntriesRepository : IElementDictionaryEntriesRepository
	{	
		/// <summary>
		/// Passed to DataHelper.Save on every save; it stays null when the parameterless
		/// constructor is used.
		/// </summary>
		ICoreStartupInfo _CoreStartupInfo;

		/*	Default Constructor	*/
		public SqlElementDictionaryEntriesRepository(){}
		
		public SqlElementDictionaryEntriesRepository(ICoreStartupInfo coreStartupInfo)
		{
			_CoreStartupInfo = coreStartupInfo;
		}

		#region Current Providerspecifix Provider

		/// <summary>
		/// Read from DataRepository on each access rather than stored, so it follows whatever
		/// provider is current.
		/// </summary>
		public ILeegooBuilderProvider CurrentProvider { get { return DataRepository.Provider; } }
		
		#endregion

		/// <summary>
		/// Returns an <see cref="ElementDictionaryEntry"/> instance from the datasource using the members.
		/// </summary>
		/// <param name="primaryKeyValue">The unique identifier of the <see cref="ElementDictionaryEntry"/> instance.</param>
		/// <returns>Returns an instance of the <see cref="ElementDictionaryEntry"/> class. If no matching <see cref="ElementDictionaryEntry"/> instance is found, <c>null</c> is returned.</returns>
		public ElementDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue)
		{
			// Builds "Table.Key=@p1" from the static names; SingleOrDefault gives null when no row
			// matches and throws if more than one does.
			return SelectElementDictionaryEntries(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
		}

		#region Custom Method
		
		public ElementDictionaryEntries SelectElementDictionaryEntries(string where, string orderby, Action<ElementDictionaryEntry> doForAll)
		{
			return SelectElementDictionaryEntries(where, orderby, null, null, doForAll);
		}
		
		/// <summary>
		/// With isQueryControlFields true the same lookup also returns the modifier and creator
		/// user names.
		/// </summary>
		public ElementDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
		{
			return SelectElementDictionaryEntries(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
		}

		public ElementDictionaryEntries SelectElementDictionaryEntries(string where, string orderby, Action<ElementDictionaryEntry> doForAll, bool isQueryControlFields)
		{
			return SelectElementDictionaryEntries(where, orderby, null, null, doForAll, isQueryControlFields);
		}

		public ElementDictionaryEntries SelectElementDictionaryEntries(FilterQueryBuilder fqb, Action<ElementDictionaryEntry> doForAll, bool isQueryControlFields)
		{
			// -1 is the value the core method reads as "no Top clause".
			long MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectElementDictionaryEntries(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, isQueryControlFields);
		}

		public ElementDictionaryEntries SelectElementDictionaryEntries(string where, string orderby, IParameterMapper parameterMapper, 
			object[] parameterValues, Action<ElementDictionaryEntry> doForAll, bool isQueryControlFields)
		{
			return SelectElementDictionaryEntries(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}

		public ElementDictionaryEntries SelectElementDictionaryEntries(FilterQueryBuilder fqb, Action<ElementDictionaryEntry> doForAll)
		{
			long MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectElementDictionaryEntries(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, false);
		}

		public ElementDictionaryEntries SelectElementDictionaryEntries(string where, string orderby, IParameterMapper parameterMapper, 
			object[] parameterValues, Action<ElementDictionaryEntry> doForAll)
		{
			return SelectElementDictionaryEntries(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}

		public ElementDictionaryEntries SelectElementDictionaryEntries(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, 
			object[] parameterValues, Action<ElementDictionaryEntry> doForAll, bool isQueryControlFields)
		{
			// The control-field query returns the extra ModifierName and CreatorName columns, so
			// it needs the map from GetFullMap1; the plain select uses GetFullMap.
			IRowMapper<ElementDictionaryEntry> fmap = isQueryControlFields ? ElementDictionaryEntryHelper.GetFullMap1() : ElementDictionaryEntryHelper.GetFullMap();
			ElementDictionaryEntries results = new ElementDictionaryEntries();
			var provider = DataRepository.Provider;

			// The transaction manager is used here only to reach the Database; the read path never
			// calls BeginTransaction.
			using (var trm = provider.CreateTransaction())
			{
				var whereStr = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				var orderbyStr = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
				// Example: MaxRowNumber 10, where "X=@p1", no orderby, plain mode gives "Select
				// Top 10 * from dbo.T Where X=@p1". In control-field mode two left joins to
				// SYS_BENUTZER on CHG_USER and REC_USER add the user names, and rows whose user
				// ids have no match are still returned.
				var commandText = isQueryControlFields ?
					string.Format( @"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    			   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", (MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString()), dbTableName, whereStr, orderbyStr) :
					string.Format("Select {0} * from dbo.{1}{2}{3}", (MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString()), dbTableName, whereStr, orderbyStr);
				
				using (DbCommand cmd = trm.Database.GetSqlStringCommand(commandText))
				{
					// https://learn.microsoft.com/de-de/dotnet/api/system.data.sqlclient.sqlcommand.commandtimeout?view=sqlclient-dotnet-standard-5.0
					cmd.CommandTimeout = provider.DefaultCommandTimeout;
					
					if (parameterMapper != null)
					{
						// Null values become DBNull.Value so ADO.NET sends SQL NULL;
						// parameterValues must not be null whenever a mapper is given.
						parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					}

					using (var rdr = new NullableDataReader(trm.Database.ExecuteReader(cmd)))
					{
						while (rdr.Read())
						{
							ElementDictionaryEntry item = fmap.MapRow(rdr);

							if (doForAll != null)
							{
								// The callback runs before AcceptChanges, so edits it makes, such
								// as setting Element, are part of what gets accepted.
								doForAll(item);
							}
							item.AcceptChanges();
							results.Add(item);
						}
					}
				}
			}
			// An empty collection, not null, is returned when no row matches.
			return results;
		}

		public CoreErrorInfo Save(ElementDictionaryEntry elementDictionaryEntry)
		{
			var workerList = new List<ElementDictionaryEntry> {elementDictionaryEntry};
			return Save(workerList);
		}

		public CoreErrorInfo Save(IList<ElementDictionaryEntry> elementDictionaryEntries)
		{
			// Stays null on success, so callers test for null to detect a failure.
			CoreErrorInfo errorInfo = null;
			using (var trm = DataRepository.Provider.CreateTransaction())
			{
				trm.BeginTransaction();

				try
				{
					Save(trm, elementDictionaryEntries);
					trm.Commit();
				}
				catch (Exception err)
				{
					// Every entry in the list is rolled back together; the exception is not
					// rethrown and is only reported through the returned CoreErrorInfo.
					trm.Rollback();
					errorInfo = new CoreErrorInfo(err);
				}
			}
			return errorInfo;
		}

		internal void Save(TransactionManager trm, ElementDictionaryEntry elementDictionaryEntry)
		{
			var workerList = new List<ElementDictionaryEntry> {elementDictionaryEntry};
			Save(trm, workerList);
		}

		internal void Save(TransactionManager trm, IList<ElementDictionaryEntry> elementDictionaryEntries)
		{
			// No-op delegates fill DataHelper.Save's three callback parameters; the caller's trm
			// decides whether the work is committed.
			DataHelper.Save(trm, elementDictionaryEntries, (tm, p) => { }, (tm, p) => { }, p => { }, _CoreStartupInfo);
		}

		public int CountElementDictionaryEntries(FilterQueryBuilder fqb)
		{
			return CountElementDictionaryEntries(fqb.WhereClause, fqb.ParamsMapper, (object[])fqb.ParamsValue);
		}

		public int CountElementDictionaryEntries(string where)
		{
			return CountElementDictionaryEntries(where, null, null);
		}

		public int CountElementDictionaryEntries(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			int results = -1;
			var provider = DataRepository.Provider;
			using (var trm = provider.CreateTransaction())
			{
				var whereStr = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				// Example: where "X=@p1" gives "select count(0) from (Select * from dbo.T as _main
				// Where X=@p1) as _sq_", so filters may use the alias _main.
				var commandText = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereStr);

				using (DbCommand cmd = trm.Database.GetSqlStringCommand(commandText))
				{
					// https://learn.microsoft.com/de-de/dotnet/api/system.data.sqlclient.sqlcommand.commandtimeout?view=sqlclient-dotnet-standard-5.0
					cmd.CommandTimeout = provider.DefaultCommandTimeout;
	
					// This tests the values, not the mapper, so a mapper must be supplied whenever
					// values are.
					if (parameterValues != null)
					{
						parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					}
	
					// count(0) yields a SQL int, which is unboxed directly to int.
					results = (int)trm.Database.ExecuteScalar(cmd);
				}

			}
			return results;
		}

		/// <summary>
		/// Resolved once per type; Single() requires exactly one key property, so a composite or
		/// missing key makes type initialization fail.
		/// </summary>
		private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ElementDictionaryEntry), typeof(ElementDictionaryEntry).KeyPropertiesCache().Single().Name);
		private static string dbTableName = DataHelper.GetTableName(typeof(ElementDictionaryEntry));

		#endregion
	}
}
