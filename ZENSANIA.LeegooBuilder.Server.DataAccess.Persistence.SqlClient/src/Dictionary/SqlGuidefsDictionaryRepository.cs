using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary
{
	/// <summary>
	/// This class is a 'Repository' used to query and save <see cref="GuidefsDictionaryEntry"/> objects.
	/// </summary>
	public class SqlGuidefsDictionaryRepository : IGuidefsDictionaryRepository
	{
		/// <summary>
		/// Column name of the GUI-definition reference, resolved once from the entity's mapping;
		/// Load uses it on both sides of the subquery.
		/// </summary>
		private static string dbFieldNameConfiguratorGUIDefinitionID = DataHelper.GetFieldName(typeof(GuidefsDictionaryEntry),
			"ConfiguratorGUIDefinitionID");
		/// <summary>
		/// Read from the GUIDefinition mapping, not the dictionary entry, because Load filters
		/// FO_GUIDEFS rows by configurator version.
		/// </summary>
		private static string dbFieldNameConfiguratorVersionID =
			DataHelper.GetFieldName(typeof(GUIDefinition), "ConfiguratorVersionID");

		/// <summary>
		/// Single() throws at type initialization if the entry type declares no key property or
		/// more than one, so the whole repository relies on a one-column primary key.
		/// </summary>
		private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(GuidefsDictionaryEntry),
																			  DataHelper.KeyPropertiesCache(typeof(GuidefsDictionaryEntry)).Single().Name);
		
		private static string dbTableName = DataHelper.GetTableName(typeof(GuidefsDictionaryEntry));

        private ICoreStartupInfo _CoreStartupInfo;
        /// <summary>
        /// Loads a collection of <see cref="GuidefsDictionaryEntry"/> objects from the database.
        /// </summary>
        /// <returns>The collection of loaded <see cref="GuidefsDictionaryEntry"/> objects.</returns>
		public GuidefsDictionary Load(Guid configuratorVersionID)
		{
		    // Selects entries whose GUI definition belongs to the given version; the version id is
		    // the only parameter and is bound as @p1.
		    return SelectGuidefsDictionary(string.Format("{0} in (select {0} from FO_GUIDEFS where {1}=@p1)",dbFieldNameConfiguratorGUIDefinitionID,dbFieldNameConfiguratorVersionID),null,new OneParameterMapper(),new object[] {configuratorVersionID},null );
		}

		/// <summary>
		/// Loads a collection of <see cref="GuidefsDictionary"/> objects from the database.
		/// </summary>
		/// <returns>The collection of loaded <see cref="GuidefsDictionary"/> objects.</returns>
		public GuidefsDictionary LoadByGuiDefinition(Guid configuratorGUIDefinitionID)
		{
		    return SelectGuidefsDictionary(dbFieldNameConfiguratorGUIDefinitionID+"=@p1",null,new OneParameterMapper(),new object[] {configuratorGUIDefinitionID},null);
		}

        /// <summary>
        /// Parameterless constructor.
        /// </summary>
        public SqlGuidefsDictionaryRepository() { }

        /// <summary>
        /// Constructor.
        /// </summary>
        public SqlGuidefsDictionaryRepository(ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
        }
        public ILeegooBuilderProvider CurrentProvider
		{
			get
			{
				return DataRepository.Provider;
			}
		}

		/// <summary>
		/// Loads a single <see cref="GuidefsDictionaryEntry"/>
		/// from a primary key value in the database.
		/// </summary>
		/// <param name="primaryKeyValue">Value of the primary key of the desired <see cref="GuidefsDictionaryEntry"/>.</param>
		/// <returns>The loaded <see cref="GuidefsDictionaryEntry"/>.</returns>
		public GuidefsDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue)
		{
			// The key column is qualified with the table name so the filter stays unambiguous if
			// the query is joined with user tables. SingleOrDefault returns null when no row
			// matches and throws if the key matches more than one row.
			var col = SelectGuidefsDictionary(
				string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
				null,
				new PrimaryKeyParameterMapper(),
				new object[] {primaryKeyValue},
				null).SingleOrDefault();

			return col;
		}

		/// <summary>
		/// Selects a collection of <see cref="GuidefsDictionaryEntry"/> objects from the database.
		/// </summary>
		/// <param name="where">The search condition.</param>
		/// <param name="orderby">The columns to sort on.</param>
		/// <param name="doForAll">Delegate function to apply to all items.</param>
		/// <returns>The collection of loaded <see cref="GuidefsDictionary"/> objects.</returns>
		public GuidefsDictionary SelectGuidefsDictionary(string where,
			string orderby,
			Action<GuidefsDictionaryEntry> doForAll)
		{
			//call overloaded function
			return SelectGuidefsDictionary(where, orderby, parameterMapper: null, parameterValues: null, doForAll: doForAll);
		}

		/// <summary>
		/// Loads a single <see cref="GuidefsDictionaryEntry"/>
		/// from a primary key value in the database.
		/// </summary>
		/// <param name="primaryKeyValue">Value of the primary key of the desired <see cref="GuidefsDictionaryEntry"/>.</param>
		/// <param name="isQueryControlFields">Determines if modifyer and creator names are to be loaded or not</param>
		/// <returns>The loaded <see cref="GuidefsDictionaryEntry"/>.</returns>
		public GuidefsDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
		{
			// With control fields the query joins SYS_BENUTZER twice, so the table qualifier on
			// the key column is required here.
			var col = SelectGuidefsDictionary(
				string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
				null,
				new PrimaryKeyParameterMapper(),
				new object[] {primaryKeyValue},
				null,
				isQueryControlFields: isQueryControlFields).SingleOrDefault();

			return col;
		}


		/// <summary>
		/// Selects a collection of <see cref="GuidefsDictionaryEntry"/>
		/// objects from the database.
		/// </summary>
		/// <param name="where">The search condition.</param>
		/// <param name="orderby">The columns to sort on.</param>
		/// <param name="doForAll">Delegate function to apply to all items.</param>
		/// <param name="isQueryControlFields">Include information about Creation and Editing.</param>
		/// <returns>The collection of loaded <see cref="GuidefsDictionary"/> objects.</returns>
		public GuidefsDictionary SelectGuidefsDictionary(string where,
			string orderby,
			Action<GuidefsDictionaryEntry> doForAll,
			bool isQueryControlFields)
		{
			//call overloaded function
			return SelectGuidefsDictionary(where, orderby, parameterMapper: null, parameterValues: null, doForAll: doForAll, isQueryControlFields: isQueryControlFields);
		}

		/// <summary>
		/// Selects a collection of <see cref="GuidefsDictionary"/> objects from the database.
		/// </summary>
		/// <param name="fqb"><see cref="FilterQueryBuilder"/> instance.</param>
		/// <param name="doForAll">Delegate function to apply to all items.</param>
		/// <param name="isQueryControlFields">Include information about Creation and Editing.</param>
		/// <returns>The collection of loaded <see cref="GuidefsDictionary"/> objects.</returns>
		public GuidefsDictionary SelectGuidefsDictionary(FilterQueryBuilder fqb, Action<GuidefsDictionaryEntry> doForAll,
			bool isQueryControlFields)
		{
			// An unlimited builder is translated to -1, which the core select treats as "no Top
			// clause".
			var maxRowsNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectGuidefsDictionary(maxRowsNumber, where: fqb.WhereClause, orderby: fqb.OrderBy, parameterMapper: fqb.ParamsMapper, parameterValues: fqb.ParamsValue, doForAll: doForAll, isQueryControlFields: isQueryControlFields);
		}

		/// <summary>
		/// Selects a collection of <see cref="GuidefsDictionary"/>
		/// objects from the database.
		/// </summary>
		/// <param name="where">The search condition.</param>
		/// <param name="orderby">The columns to sort on.</param>
		/// <param name="parameterMapper"><see cref="IParameterMapper"/> instance corresponding to the <see cref="parameterValues"/> objects.</param>
		/// <param name="parameterValues">Array of objects representing the params for the sql query.</param>
		/// <param name="doForAll">Delegate function to apply to all items.</param>
		/// <param name="isQueryControlFields">Include information about Creation and Editing.</param>
		/// <returns>The collection of loaded <see cref="GuidefsDictionaryEntry"/> objects.</returns>
		public GuidefsDictionary SelectGuidefsDictionary(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues,
			Action<GuidefsDictionaryEntry> doForAll, bool isQueryControlFields)
		{
			return SelectGuidefsDictionary(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}

		/// <summary>
		/// Selects a collection of <see cref="GuidefsDictionary"/> objects from the database.
		/// </summary>
		/// <param name="fqb"><see cref="FilterQueryBuilder"/> instance.</param>
		/// <param name="doForAll">Delegate function to apply to all items.</param>
		/// <returns>The collection of loaded <see cref="GuidefsDictionary"/> objects.</returns>
		public GuidefsDictionary SelectGuidefsDictionary(FilterQueryBuilder fqb, Action<GuidefsDictionaryEntry> doForAll)
		{
			var maxRowsNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectGuidefsDictionary(maxRowsNumber, where: fqb.WhereClause, orderby: fqb.OrderBy, parameterMapper: fqb.ParamsMapper, parameterValues: fqb.ParamsValue, doForAll: doForAll, isQueryControlFields: false);
		}

		/// <summary>
		/// Selects a collection of <see cref="GuidefsDictionaryEntry"/>
		/// objects from the database.
		/// </summary>
		/// <param name="where">The search condition.</param>
		/// <param name="orderby">The columns to sort on.</param>
		/// <param name="parameterMapper"><see cref="IParameterMapper"/> instance corresponding to the <see cref="parameterValues"/> objects.</param>
		/// <param name="parameterValues">Array of objects representing the params for the sql query.</param>
		/// <param name="doForAll">Delegate function to apply to all items.</param>
		/// <returns>The collection of loaded <see cref="GuidefsDictionaryEntry"/> objects.</returns>
		public GuidefsDictionary SelectGuidefsDictionary(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues,
			Action<GuidefsDictionaryEntry> doForAll)
		{
			return SelectGuidefsDictionary(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}

		/// <summary>
		/// Selects a collection of <see cref="GuidefsDictionaryEntry"/>
		/// objects from the database.
		/// </summary>
		/// <param name="MaxRowNumber">The maximum rows number (-1 - unlimited).</param>
		/// <param name="where">The search condition.</param>
		/// <param name="orderby">The columns to sort on.</param>
		/// <param name="parameterMapper"><see cref="IParameterMapper"/> instance corresponding to the <see cref="parameterValues"/> objects.</param>
		/// <param name="parameterValues">Array of objects representing the params for the sql query.</param>
		/// <param name="doForAll">Delegate function to apply to all items.</param>
		/// <param name="isQueryControlFields">Include information about Creation and Editing.</param>
		/// <returns>The collection of loaded <see cref="GuidefsDictionaryEntry"/> objects.</returns>
		public GuidefsDictionary SelectGuidefsDictionary(long MaxRowNumber, string where, string orderby,
			IParameterMapper parameterMapper, object[] parameterValues, Action<GuidefsDictionaryEntry> doForAll, bool isQueryControlFields)
		{
			// The control-field map also reads ModifierName and CreatorName, which exist only in
			// the joined query built below; the two choices must stay paired.
			var targetMap = isQueryControlFields ? GuidefsDictionaryEntryHelper.GetFullMap1() : GuidefsDictionaryEntryHelper.GetFullMap();
			var col = new GuidefsDictionary();
			var provider = DataRepository.Provider;

			using (var trm = provider.CreateTransaction())
			{
				// The where and order-by text is inserted into the SQL verbatim, so callers must
				// pass values through parameters, not inside these strings.
				var whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				var orderByClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
				// Top N is emitted only when MaxRowNumber is not -1; for example 50 gives "Select
				// Top 50 * from dbo.<table>". Zero yields "Top 0" and no rows. Both user joins are
				// left outer joins, so entries with an unknown creator or modifier are still
				// returned, with null names.
				var sqlQuery = isQueryControlFields
					? string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
					(MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString()), dbTableName, whereClause, orderByClause)
					: string.Format("Select {0} * from dbo.{1}{2}{3}",
						(MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString()), dbTableName, whereClause, orderByClause);

				using (var cmd = trm.Database.GetSqlStringCommand(sqlQuery))
				{
					cmd.CommandTimeout = provider.DefaultCommandTimeout;

					// Null parameter values are replaced with DBNull.Value because ADO.NET does
					// not send a plain null as SQL NULL. A mapper without a value array would
					// throw here.
					if (parameterMapper != null)
						parameterMapper.AssignParameters(cmd, parameterValues.Select(x=>x??DBNull.Value).ToArray());

					using (var rdr = new NullableDataReader(trm.Database.ExecuteReader(cmd)))
					{
						while (rdr.Read())
						{
							var c = targetMap.MapRow(rdr);

							// The callback runs before AcceptChanges, so any edits it makes count
							// as the loaded state rather than as pending changes.
							if (doForAll != null)
								doForAll(c);//perform user-defined action before column changes are accepted

						    c.AcceptChanges();

							col.Add(c);
						}
					}
				}
			}

			return col;
		}

		/// <summary>
		/// Saves a <see cref="GuidefsDictionaryEntry"/>
		/// from the database.
		/// </summary>
		/// <param name="guidefsDictionaryEntry">GuidefsDictionaryEntry object to save.</param>
		public CoreErrorInfo Save(GuidefsDictionaryEntry guidefsDictionaryEntry)
		{
			var lst = new List<GuidefsDictionaryEntry>();
			lst.Add(guidefsDictionaryEntry);
			return Save(lst);
		}

		public CoreErrorInfo Save(IList<GuidefsDictionaryEntry> guidefsDictionary)
		{
			// Null means success; a CoreErrorInfo is returned only when saving failed.
			CoreErrorInfo errorInfo=null;
			using (var trm = DataRepository.Provider.CreateTransaction())
			{
				// All entries are saved in one transaction, so a failure in any of them rolls back
				// the whole list.
				trm.BeginTransaction();

				try
				{
					Save(trm, guidefsDictionary);
					trm.Commit();
				}
				catch (Exception ex)
				{
					// The exception is not rethrown; callers have to check the returned error
					// info.
					trm.Rollback();
					errorInfo = new CoreErrorInfo(ex);
				}
			}
			return errorInfo;
		}

		/// <summary>
		/// Uses a transaction the caller owns; committing or rolling back is left to that caller.
		/// </summary>
		internal void Save(TransactionManager trm, GuidefsDictionaryEntry guidefsDictionaryEntry)
		{
			var lst = new List<GuidefsDictionaryEntry>();
			lst.Add(guidefsDictionaryEntry);
			Save(trm, lst);
		}

		internal void Save(TransactionManager trm, IList<GuidefsDictionaryEntry> guidefsDictionary)
		{
			// The save hooks are empty, so no extra work runs around each entry.
			DataHelper.Save(trm, guidefsDictionary, (tm, p) => { }, (tm, p) => { }, p => { }, _CoreStartupInfo);
		}
		
		/// <summary>
		/// Возвращает количество объектов
		/// in the table "FO_GUIDEFS".
		/// </summary>
		/// <param name="fqb">Фильр запрос.</param>
		/// <returns>Количество объектов.</returns>
		public int CountGuidefsDictionary(FilterQueryBuilder fqb)
		{
			return CountGuidefsDictionary(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
		}

		public int CountGuidefsDictionary(string where)
		{
			return CountGuidefsDictionary(where, null, null);
		}

		public int CountGuidefsDictionary(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			// -1 is returned only if the scalar is never assigned; a successful query always
			// overwrites it.
			var retVal = -1;
			var provider = DataRepository.Provider;

			using (var trm = provider.CreateTransaction())
			{
				var paramWhere = String.IsNullOrEmpty(where) ? String.Empty : String.Format(" Where {0}", where);

				// The filter sits inside a derived table aliased _main, so a where clause may
				// refer to that alias. For example, "X=@p1" gives "select count(0) from (Select *
				// from dbo.<table> as _main Where X=@p1) as _sq_".
				var sql = string.Format(@"select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, paramWhere);

				using (var cmd = trm.Database.GetSqlStringCommand(sql))
				{
					cmd.CommandTimeout = provider.DefaultCommandTimeout;

					// Parameters are bound only when values are given, and then a mapper is
					// required.
					if (parameterValues != null)
						parameterMapper.AssignParameters(cmd, parameterValues.Select(x=>x??DBNull.Value).ToArray());

					// count returns an int in SQL Server, so the direct cast holds for tables with
					// fewer than 2^31 rows.
					retVal = (int)trm.Database.ExecuteScalar(cmd);
				}
			}

			return retVal;
		}
	}
}
