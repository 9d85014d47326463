/*
 * Reads and saves LanguageTableEntry rows in one database table, reaching the database through the
 * provider held by DataRepository. GetByHeaderID, both LoadByPrimaryKey overloads and every
 * SelectLanguageTableEntries overload funnel into the seven-argument SelectLanguageTableEntries.
 * That method builds a Select from raw where and order-by text, binds values through a parameter
 * mapper, maps each row to an entity, runs an optional callback and accepts the entity's changes.
 * Save overloads wrap entries in a list and pass them to DataHelper.Save inside a transaction.
 * Table and column names are resolved once into static fields from LanguageTableEntry metadata.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
	public class SqlLanguageTableEntriesRepository : ILanguageTableEntriesRepository, IBaseRepository
	{
		
		
		/// <summary>
		///	Gets LanguageTableEntries objects from the datasource using the identifier specified in "headerID" argument as search criteria.
		/// </summary>
		/// <param name="headerID">Guid containing the identifier value that will used as search criteria.</param>
		/// <returns>LanguageTableEntries containing all of the objects found or an empty collection if none found.
		/// </returns>
		public LanguageTableEntries GetByHeaderID(Guid headerID) 
		{
			// The where text names parameter @p1, and OneParameterMapper binds the single headerID
			// value to it; with no order-by the rows come back in whatever order the database
			// returns.
			return this.SelectLanguageTableEntries(dbLocalisationHeaderID + "=@p1", null, new OneParameterMapper(), new object[] { headerID }, null);
		}
	
	
		/// <summary>
		///	Initializes a new LanguageTableEntry object with field values specified.
		/// </summary>
		/// <param name="headerID">Guid containing the initial value for LanguageTableEntry_HeaderID field.</param>
		/// <returns> new LanguageTableEntry object.
		/// </returns>
		public LanguageTableEntry NewLanguageTableEntry(Guid headerID) 
		{
			LanguageTableEntry entity = new LanguageTableEntry();
			// The primary key is assigned when the entry is created, so the entry has its identity
			// before it is ever saved.
			entity.LocalisationID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
			entity.LocalisationHeaderID = headerID;

			// Relies on the startup info passed to the second constructor; the default constructor
			// leaves this field unset.
			this._CoreStartupInfo.AssignRecControlFields(entity);

			return entity;
		}
	
	
	
		/// <summary>
		/// Column name mapped to the LocalisationHeaderID property, looked up once per type and
		/// used by GetByHeaderID.
		/// </summary>
		private static string dbLocalisationHeaderID = DataHelper.GetFieldName(typeof(LanguageTableEntry), "LocalisationHeaderID");

		#region Constructors
		/// <summary>
		/// Leaves _CoreStartupInfo null, which NewLanguageTableEntry and the Save path pass on as
		/// they find it.
		/// </summary>
		public SqlLanguageTableEntriesRepository()
		{
		}

		public SqlLanguageTableEntriesRepository(ICoreStartupInfo coreStartupInfo)
		{
			this._CoreStartupInfo = coreStartupInfo;
		}

		#endregion Constructors

		#region Properties
		public ILeegooBuilderProvider CurrentProvider { get { return DataRepository.Provider; } }
        #endregion Properties

        #region Public Methods

        /// <summary>
        ///	Gets LanguageTableEntry objects from the datasource by primary key.
        ///  Table "LanguageTableEntry" Primary Key: "LocalisationID"
        /// </summary>
        /// <param name="primaryKeyValue" type=" System.Guid"></param>
        /// <returns>Returns a typed LanguageTableEntry object.</returns>		
        public LanguageTableEntry LoadByPrimaryKey(Guid primaryKeyValue)
        {
            // The column is qualified with the table name; SingleOrDefault gives null when no row
            // matches and throws if more than one does.
            return SelectLanguageTableEntries(dbTableName + "." + dbFieldNamePrimaryKey + "=@p1", null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
        }

        /// <summary>
        ///	Gets LanguageTableEntries objects from the datasource by where clause.
        /// </summary>
        /// <param name="where" type="string">where conditions (i.e "column_name1 = value2 And column_name2 &gt; value2")</param>
        /// <param name="orderby" type="string">orderby conditions (i.e "column DESC, column2 ASC")</param>
        /// <returns>Returns LanguageTableEntries</returns>
        public LanguageTableEntries SelectLanguageTableEntries(string where, string orderby, Action<LanguageTableEntry> doForAll)
        {
            // No mapper or values are passed, so the where text must be complete SQL without
            // parameters; no row limit applies and control fields are not queried.
            return this.SelectLanguageTableEntries(where, orderby, null, null, doForAll);
        }

        /// <summary>
        ///	Gets LanguageTableEntry objects from the datasource by primary key.
        ///  Table "LanguageTableEntry" Primary Key: "LocalisationID"
        /// </summary>
        /// <param name="primaryKeyValue" type=" System.Guid"></param>
        /// <returns>Returns a typed LanguageTableEntry object.</returns>		
        public LanguageTableEntry LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            // With isQueryControlFields true the query also joins in the creator and modifier user
            // names.
            return SelectLanguageTableEntries(dbTableName + "." + dbFieldNamePrimaryKey + "=@p1", null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }

        /// <summary>
        ///	Gets LanguageTableEntries objects from the datasource by where clause.
        /// </summary>
        /// <param name="where" type="string">where conditions (i.e "column_name1 = value2 And column_name2 &gt; value2")</param>
        /// <param name="orderby" type="string">orderby conditions (i.e "column DESC, column2 ASC")</param>
        /// <returns>Returns LanguageTableEntries</returns>
        public LanguageTableEntries SelectLanguageTableEntries(string where, string orderby, Action<LanguageTableEntry> doForAll, bool isQueryControlFields)
        {
            return this.SelectLanguageTableEntries(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        public LanguageTableEntries SelectLanguageTableEntries(FilterQueryBuilder fqb, Action<LanguageTableEntry> doForAll, bool isQueryControlFields)
        {
            // -1 is the sentinel the core select treats as "no Top clause".
            long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return this.SelectLanguageTableEntries(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        public LanguageTableEntries SelectLanguageTableEntries(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<LanguageTableEntry> doForAll, bool isQueryControlFields)
        {
            return SelectLanguageTableEntries(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public LanguageTableEntries SelectLanguageTableEntries(FilterQueryBuilder fqb, Action<LanguageTableEntry> doForAll)
        {
            long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return this.SelectLanguageTableEntries(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields: false);
        }

        public LanguageTableEntries SelectLanguageTableEntries(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<LanguageTableEntry> doForAll)
        {
            return SelectLanguageTableEntries(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields: false);
        }

		public LanguageTableEntries SelectLanguageTableEntries(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<LanguageTableEntry> doForAll, bool isQueryControlFields)
		{
			// Picks the row mapper that matches the query shape, since the control-field query
			// adds ModifierName and CreatorName columns to the table's own columns.
			IRowMapper<LanguageTableEntry> languageTableEntryRowMap = isQueryControlFields ? LanguageTableEntryHelper.GetFullMap1() : LanguageTableEntryHelper.GetFullMap();

			LanguageTableEntries valCol = new LanguageTableEntries();
			LeegooBuilderProvider lstProvider = DataRepository.Provider;
			// Only the manager's Database is used here; no transaction is begun for this read.
			using (TransactionManager trm = lstProvider.CreateTransaction())
			{
				// Empty or null text adds no clause; non-empty text is inserted verbatim after a
				// leading space.
				string s_where = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				string s_orderby = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);

                // For example, MaxRowNumber 10 and where "X=@p1" give "Select Top 10 * from
                // dbo.<table> Where X=@p1", while -1 drops the Top part; the control-field form
                // left-joins SYS_BENUTZER twice on CHG_USER and REC_USER, so rows whose users are
                // missing still return, with null names.
                string s_Query = isQueryControlFields ?
                    string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", (MaxRowNumber == -1) ? String.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, s_where, s_orderby) :
                                    string.Format("Select {0} * from dbo.{1}{2}{3}", (MaxRowNumber == -1) ? String.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, s_where, s_orderby);

				using (DbCommand cmd = trm.Database.GetSqlStringCommand(s_Query))
				{
					cmd.CommandTimeout = lstProvider.DefaultCommandTimeout;
					// Null values become DBNull.Value before binding; when a mapper is given,
					// parameterValues must not be null, or the Select call throws.
					if (parameterMapper != null)
						parameterMapper.AssignParameters(cmd, parameterValues.Select(x => (x ?? DBNull.Value)).ToArray());
					using (NullableDataReader rdr = new NullableDataReader(trm.Database.ExecuteReader(cmd)))
					{
						while (rdr.Read())
						{
							// doForAll runs before AcceptChanges, so whatever the callback sets is
							// accepted along with the loaded values rather than left pending as an
							// edit.
							var entity = languageTableEntryRowMap.MapRow(rdr);
							if (doForAll != null)
								doForAll(entity);
							entity.AcceptChanges();
							valCol.Add(entity);
						}
					}
				}
			}
			return valCol;
		}

		/// <summary>
		/// Wraps the single entry in a list so that one transactional path handles both overloads.
		/// </summary>
		public CoreErrorInfo Save(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LanguageTableEntry languageTableEntry)
		{
			List<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LanguageTableEntry> languageTableEntries = new List<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LanguageTableEntry>();
			languageTableEntries.Add(languageTableEntry);
			return this.Save(languageTableEntries);
		}

		public CoreErrorInfo Save(IList<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LanguageTableEntry> languageTableEntries)
		{
			CoreErrorInfo coreErrInfo = null;
			using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
			{
				// On success the changes are committed and null is returned; any exception rolls
				// the whole batch back and is returned as a CoreErrorInfo instead of being thrown.
				trm.BeginTransaction();
				try
				{
					this.Save(trm, languageTableEntries);
					trm.Commit();
				}
				catch (Exception ex)
				{
					trm.Rollback();
					coreErrInfo = new CoreErrorInfo(ex);
				}
			}
			return coreErrInfo;
		}

		/// <summary>
		/// Joins the caller's transaction; it neither commits nor rolls back, and exceptions
		/// propagate to the caller.
		/// </summary>
		internal void Save(TransactionManager trm, LanguageTableEntry languageTableEntry)
		{
			List<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LanguageTableEntry> languageTableEntries = new List<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LanguageTableEntry>();
			languageTableEntries.Add(languageTableEntry);			
			this.Save(trm, languageTableEntries);
		}

		internal void Save(TransactionManager trm, IList<LanguageTableEntry> languageTableEntries)
		{
			// Three empty callbacks are passed, so no extra per-entry work runs in those hooks;
			// the startup info goes along to DataHelper.Save.
			DataHelper.Save<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LanguageTableEntry>(trm, languageTableEntries,
				(TransactionManager tm, LanguageTableEntry p) => {

				},
				(TransactionManager tm, LanguageTableEntry p) => {

				},
				(LanguageTableEntry p) => {

				},
				this._CoreStartupInfo);
		}

		public int CountLanguageTableEntries(FilterQueryBuilder fqb)
		{
			return CountLanguageTableEntries(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
		}

		public int CountLanguageTableEntries(string where)
		{
			return this.CountLanguageTableEntries(where, null, null);
		}

		public int CountLanguageTableEntries(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			int totalRowCount = -1;

			LeegooBuilderProvider lstProvider = DataRepository.Provider;
			using (TransactionManager trm = lstProvider.CreateTransaction())
			{
				string s_where = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				// The filtered select is wrapped in a subquery aliased _main, so a where clause
				// can refer to _main, and count(0) counts its rows.
				string s_Query = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, s_where);

				using (DbCommand cmd = trm.Database.GetSqlStringCommand(s_Query))
				{
					cmd.CommandTimeout = lstProvider.DefaultCommandTimeout;
					// Parameters are bound only when values are supplied, again with nulls turned
					// into DBNull.Value.
					if (parameterValues != null)
						parameterMapper.AssignParameters(cmd, parameterValues.Select(x => (x ?? DBNull.Value)).ToArray());
					// The scalar is unboxed straight to int, so the -1 initial value is returned
					// only if no result is assigned.
					totalRowCount = (int)trm.Database.ExecuteScalar(cmd);
				}
			}
			return totalRowCount;
		}

		/// <summary>
		/// Single() requires exactly one key property on LanguageTableEntry; any other count makes
		/// it throw during type initialisation.
		/// </summary>
		private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(LanguageTableEntry), DataHelper.KeyPropertiesCache(typeof(LanguageTableEntry)).Single().Name);
		private static string dbTableName = DataHelper.GetTableName(typeof(LanguageTableEntry));

		private ICoreStartupInfo _CoreStartupInfo;
		#endregion Public Methods
	}
}
