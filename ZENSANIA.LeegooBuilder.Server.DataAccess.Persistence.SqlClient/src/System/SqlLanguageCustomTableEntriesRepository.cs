/*
 * Reads, counts and saves LanguageCustomTableEntry rows through the shared
 * DataRepository.Provider. Most reads go through the seven-argument
 * SelectLanguageCustomTableEntries, which builds a SELECT from an optional TOP limit and verbatim
 * where and order-by text, binds parameters through a mapper with nulls turned into DBNull, then
 * maps each row, runs an optional callback, calls AcceptChanges and collects it. GetEntry runs its
 * own join to find one entry by term and language. Saves go through DataHelper.Save inside a
 * transaction, and a failure is rolled back and returned as CoreErrorInfo instead of being thrown.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

using Microsoft.Practices.EnterpriseLibrary.Data;

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System;

public class SqlLanguageCustomTableEntriesRepository : ILanguageCustomTableEntriesRepository
{
	#region fields

	/// <summary>
	/// Set only by the one-argument constructor; NewLanguageCustomTableEntry dereferences it, and
	/// the Save path passes it to DataHelper.Save.
	/// </summary>
	private ICoreStartupInfo _CoreStartupInfo;

	#endregion

	#region methods

	/// <summary>
	/// No order-by is passed, so entries come back in whatever order the database returns them.
	/// </summary>
	public LanguageCustomTableEntries GetByHeaderID(Guid headerID)
	{
		return SelectLanguageCustomTableEntries(
			string.Format("{0}=@p1", dbLocalisationHeaderID),
			null,
			new OneParameterMapper(),
			new object[] { headerID },
			null);
	}

	/// <summary>
	/// Builds the entry in memory only; nothing is written until it is passed to Save.
	/// </summary>
	public LanguageCustomTableEntry NewLanguageCustomTableEntry(Guid headerID)
	{
		// create a new instance of LanguageCustomTableEntry to be persisted
		var result = new LanguageCustomTableEntry();

		// generate a new ID
		result.LocalisationID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();

		// set foreign keys
		result.LocalisationHeaderID = headerID;

		// set meaningful default values,
		// update the RecControl fields for a new record
		_CoreStartupInfo.AssignRecControlFields(result);

		// return populated instance
		return result;
	}

	/// <summary>
	/// Joins each entry to its header row and filters on the entry's language and the header's
	/// TERM_ID; only the first matching row is returned, or null when there is none.
	/// </summary>
	public LanguageCustomTableEntry GetEntry(string termID, string language)
	{
		using (var trMgr = DataRepository.Provider.CreateTransaction())
		{
			var rowMapper = LanguageCustomTableEntryHelper.GetFullMap();
			var query = @"select c.*  from SYS_CUSTOMLOCALISATION c join SYS_CUSTOMLOCALISATIONKP kp on
                c.SYS_CUSTOMLOCALISATIONKP_ID = kp.SYS_CUSTOMLOCALISATIONKP_ID  where c.SPRACHE = @p1 and kp.TERM_ID = @p2";
			using (var dbCmd = trMgr.Database.GetSqlStringCommand(query))
			{
				// The array order fixes the binding: language goes to @p1 and termID to @p2.
				new TwoParameterMapper().AssignParameters(dbCmd, new object[] { language, termID }.Select(x => x ?? DBNull.Value).ToArray());
				using (var reader = new NullableDataReader(trMgr.Database.ExecuteReader(dbCmd)))
				{
					if (reader.Read())
					{
						var result = rowMapper.MapRow(reader);
						// Accepted before returning, the same way the main select loop treats
						// every entry it loads.
						result.AcceptChanges();
						return result;
					}
					else
						return null;
				}
			}
		}
	}

	#endregion

	#region constructor, finalizer

	/// <summary>
	/// Leaves _CoreStartupInfo null.
	/// </summary>
	public SqlLanguageCustomTableEntriesRepository()
	{ }

	public SqlLanguageCustomTableEntriesRepository(ICoreStartupInfo coreStartupInfo)
	{
		_CoreStartupInfo = coreStartupInfo;
	}

	#endregion

	#region properties

	/// <summary>
	/// The same shared provider that every query and save in this class uses.
	/// </summary>
	public ILeegooBuilderProvider CurrentProvider
	{
		get { return DataRepository.Provider; }
	}

	#endregion

	#region methods

	/// <summary>
	/// Resolved once from the LocalisationHeaderID property's mapping and reused by GetByHeaderID.
	/// </summary>
	private static string dbLocalisationHeaderID = DataHelper.GetFieldName(typeof(LanguageCustomTableEntry), nameof(LanguageCustomTableEntry.LocalisationHeaderID));

	#endregion

	#region LoadByPrimaryKey[...] methods

	/// <summary>
	/// The key column is qualified with the table name; SingleOrDefault gives null for no match and
	/// throws if more than one row matches.
	/// </summary>
	public LanguageCustomTableEntry LoadByPrimaryKey(Guid primaryKeyValue)
	{
		return SelectLanguageCustomTableEntries(
			string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
			null,
			new PrimaryKeyParameterMapper(),
			new object[] { primaryKeyValue },
			null)
			.SingleOrDefault();
	}

	/// <summary>
	/// With isQueryControlFields true the row also carries the creator and modifier user names from
	/// the joined query.
	/// </summary>
	public LanguageCustomTableEntry LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
	{
		return SelectLanguageCustomTableEntries(
			string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
			null,
			new PrimaryKeyParameterMapper(),
			new object[] { primaryKeyValue },
			null,
			isQueryControlFields).SingleOrDefault();
	}
	#endregion

	#region SelectLanguageCustomTableEntries[...] methods

	/// <summary>
	/// Single() demands exactly one key property on LanguageCustomTableEntry; with none or several,
	/// initialising these static fields throws.
	/// </summary>
	private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(LanguageCustomTableEntry), DataHelper.KeyPropertiesCache(typeof(LanguageCustomTableEntry)).Single().Name);
	private static string dbTableName = DataHelper.GetTableName(typeof(LanguageCustomTableEntry));

	public LanguageCustomTableEntries SelectLanguageCustomTableEntries(string where, string orderby, Action<LanguageCustomTableEntry> doForAll)
	{
		return SelectLanguageCustomTableEntries(where, orderby, null, null, doForAll);
	}

	public LanguageCustomTableEntries SelectLanguageCustomTableEntries(string where, string orderby, Action<LanguageCustomTableEntry> doForAll, bool isQueryControlFields)
	{
		return SelectLanguageCustomTableEntries(where, orderby, null, null, doForAll, isQueryControlFields);
	}

	public LanguageCustomTableEntries SelectLanguageCustomTableEntries(FilterQueryBuilder fqb, Action<LanguageCustomTableEntry> doForAll, bool isQueryControlFields)
	{
		// -1 is the marker the core select uses for no TOP clause; ParamsValue must be an object
		// array for the cast below.
		long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;

		return SelectLanguageCustomTableEntries(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, isQueryControlFields);
	}

	public LanguageCustomTableEntries SelectLanguageCustomTableEntries(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<LanguageCustomTableEntry> doForAll, bool isQueryControlFields)
	{
		return SelectLanguageCustomTableEntries(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
	}

	public LanguageCustomTableEntries SelectLanguageCustomTableEntries(FilterQueryBuilder fqb, Action<LanguageCustomTableEntry> doForAll)
	{
		long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;

		return SelectLanguageCustomTableEntries(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, false);
	}

	public LanguageCustomTableEntries SelectLanguageCustomTableEntries(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<LanguageCustomTableEntry> doForAll)
	{
		return SelectLanguageCustomTableEntries(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
	}

	public LanguageCustomTableEntries SelectLanguageCustomTableEntries(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<LanguageCustomTableEntry> doForAll, bool isQueryControlFields)
	{
		// The control-field map also reads the ModifierName and CreatorName columns that only the
		// joined query returns.
		var rowMapper = isQueryControlFields ? LanguageCustomTableEntryHelper.GetFullMap1() : LanguageCustomTableEntryHelper.GetFullMap();
		var result = new LanguageCustomTableEntries();
		var provider = DataRepository.Provider;

		using (var trMgr = provider.CreateTransaction())
		{
			// Null or empty where and orderby simply drop their clause.
			var sqlWhere = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
			var sqlOrderBy = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
			var query =
				isQueryControlFields
				? $@"Select {(MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString())} {dbTableName}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{dbTableName} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={dbTableName}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={dbTableName}.REC_USER {sqlWhere}{sqlOrderBy}"
				: $"Select {(MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString())} * from dbo.{dbTableName}{sqlWhere}{sqlOrderBy}";
			using (var dbCmd = trMgr.Database.GetSqlStringCommand(query))
			{
				dbCmd.CommandTimeout = provider.DefaultCommandTimeout;
				// When a mapper is given, parameterValues must not be null, because Select is
				// called on it.
				if (parameterMapper != null)
				{
					parameterMapper.AssignParameters(dbCmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
				}
				using (var reader = new NullableDataReader(trMgr.Database.ExecuteReader(dbCmd)))
				{
					while (reader.Read())
					{
						var languageCustomTableEntry = rowMapper.MapRow(reader);
						// The callback sees each entry before AcceptChanges and before it joins
						// the result.
						if (doForAll != null)
							doForAll(languageCustomTableEntry);
						languageCustomTableEntry.AcceptChanges();
						result.Add(languageCustomTableEntry);
					}
				}
			}
		}

		return result;
	}

	#endregion

	#region Save methods

	public CoreErrorInfo Save(LanguageCustomTableEntry languageCustomTableEntry)
	{
		var list = new List<LanguageCustomTableEntry> { languageCustomTableEntry };
		return Save(list);
	}

	/// <summary>
	/// The whole list shares one transaction, so either every entry is saved or all are rolled
	/// back; the return is null on success and error info otherwise.
	/// </summary>
	public CoreErrorInfo Save(IList<LanguageCustomTableEntry> languageCustomTableEntries)
	{
		CoreErrorInfo saveException = null;
		using (var trm = DataRepository.Provider.CreateTransaction())
		{
			// Begun explicitly, because Commit and Rollback below act on this transaction.
			trm.BeginTransaction();

			try
			{
				Save(trm, languageCustomTableEntries);
				trm.Commit();
			}
			catch (Exception ex)
			{
				trm.Rollback();
				saveException = new CoreErrorInfo(ex);
			}
		}
		return saveException;
	}

	internal void Save(TransactionManager trm, LanguageCustomTableEntry languageCustomTableEntry)
	{
		var list = new List<LanguageCustomTableEntry> { languageCustomTableEntry };
		Save(trm, list);
	}

	/// <summary>
	/// The caller owns the transaction and its commit; the three empty lambdas give DataHelper.Save
	/// no extra per-entry work.
	/// </summary>
	internal void Save(TransactionManager trm, IList<LanguageCustomTableEntry> languageCustomTableEntries)
	{
		DataHelper.Save(trm, languageCustomTableEntries, (tm, p) => { }, (tm, p) => { }, p => { }, _CoreStartupInfo);
	}
	#endregion

	#region Count[...] methods

	public int CountLanguageCustomTableEntries(FilterQueryBuilder fqb)
	{
		return CountLanguageCustomTableEntries(fqb.WhereClause, fqb.ParamsMapper, (object[])fqb.ParamsValue);
	}

	public int CountLanguageCustomTableEntries(string where)
	{
		return CountLanguageCustomTableEntries(where, null, null);
	}

	public int CountLanguageCustomTableEntries(string where, IParameterMapper parameterMapper, object[] parameterValues)
	{
		int result = -1;
		var provider = DataRepository.Provider;

		using (var trMgr = provider.CreateTransaction())
		{
			var sqlWhere = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
			var query = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, sqlWhere);
			using (var dbCmd = trMgr.Database.GetSqlStringCommand(query))
			{
				dbCmd.CommandTimeout = provider.DefaultCommandTimeout;
				// The check is on parameterValues, so a caller that passes values must also pass a
				// mapper.
				if (parameterValues != null)
				{
					parameterMapper.AssignParameters(dbCmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
				}
				// The scalar from count(0) comes back boxed and is unboxed straight to int.
				result = (int)trMgr.Database.ExecuteScalar(dbCmd);
			}
		}
		return result;
	}
	#endregion
}
