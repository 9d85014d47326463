using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Proposals
{
    public class SqlFavoriteProposalsRepository :
        ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.IFavoriteProposalsRepository, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.IBaseRepository
    {
        #region Fields
        /// <summary>
        /// Caching field for Primary Key Name(s)
        /// </summary>
        private static string dbFieldNamePrimaryKey = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetFieldName(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal), ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.KeyPropertiesCache(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal)).Single().Name);
        /// <summary>
        /// Caching field for Table Name
        /// </summary>
        private static string dbTableName = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetTableName(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal));
        private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ICoreStartupInfo _CoreStartupInfo;
        #endregion Fields

        #region Methods
        #region LoadByUserId
        /// <summary>
        /// Loads the favorite proposals of the specified user.
        /// </summary>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposals LoadByUserId(global::System.Guid userId)
		{
			var currentDatabase = (Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase)ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider.CurrentDatabase;
			var result = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposals();
			// Unlike the Select overloads, this query runs outside a transaction manager and sets
			// no command timeout.
			using (var cmd = currentDatabase.GetSqlStringCommand("select * from dbo.KONFIG_FAVORITEBELEG where SYS_BENUTZER_ID = @SYS_BENUTZER_ID"))
			{
				currentDatabase.AddInParameter(cmd, "@SYS_BENUTZER_ID", global::System.Data.DbType.Guid, userId);
				using (var reader = currentDatabase.ExecuteReader(cmd))
				using (var nullableReader = new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataReader(reader))
				{
					while (nullableReader.Read())
					{
						var favoriteProposal = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal();
						ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Proposals.FavoriteProposalHelper.FullMap(favoriteProposal, nullableReader);
						// Accepting changes right after mapping marks the freshly read object as
						// unchanged, so a save right after loading writes nothing for it.
						favoriteProposal.AcceptChanges();
						result.Add(favoriteProposal);
					}
				}
			}
			return result;
		}
        #endregion LoadByUserId
        
		public SqlFavoriteProposalsRepository()
		{
		}
		public SqlFavoriteProposalsRepository(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ICoreStartupInfo coreStartupInfo)
        {
            // Kept only to be handed to DataHelper.Save; the parameterless constructor leaves it
            // null.
            this._CoreStartupInfo = coreStartupInfo;
        }

        /// <summary>
        /// Gets the current data provider.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ILeegooBuilderProvider CurrentProvider
        {
            get { return ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider; }
        }

        #region SelectAll
        #region LoadByPrimaryKey
        /// <summary>
        /// Loads the <see cref="T:ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal"/> by primary key.
        /// </summary>
        /// <param name="primaryKeyValue">The primary key value.</param>
        /// <returns>A <see cref="T:ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal"/> instance.</returns>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal LoadByPrimaryKey(global::System.Guid primaryKeyValue)
        {
            // The key is passed as parameter @p1 through PrimaryKeyParameterMapper, and
            // SingleOrDefault returns null when no row matches and throws if more than one does.
            return SelectFavoriteProposals(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
        }
        #endregion LoadByPrimaryKey
        
        /// <summary>
        /// Selects FavoriteProposal.
        /// </summary>
        /// <param name="where">The where.</param>
        /// <param name="orderby">The order by.</param>
        /// <param name="doForAll">The action delegate to do for all selected items.</param>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposals SelectFavoriteProposals(string @where, string orderby, global::System.Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal> doForAll)
        {
            return SelectFavoriteProposals(@where, orderby, null, null, doForAll);
        }
        #region LoadByPrimaryKey
        /// <summary>
        /// Loads the <see cref="T:ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal"/> by primary key.
        /// </summary>
        /// <param name="primaryKeyValue">The primary key value.</param>
        /// <param name="isQueryControlFields">query extra control infomation for returned record.</param>
        /// <returns>A <see cref="T:ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal"/> instance.</returns>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields)
        {
            // As above, but with isQueryControlFields the loaded item also carries the creator and
            // modifier names.
            return SelectFavoriteProposals(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }
        #endregion LoadByPrimaryKey


        /// <summary>
        /// Selects FavoriteProposal.
        /// </summary>
        /// <param name="where">The where.</param>
        /// <param name="orderby">The order by.</param>
        /// <param name="doForAll">The action delegate to do for all selected items.</param>
        /// <param name="isQueryControlFields">query extra control infomation for returned record.</param>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposals SelectFavoriteProposals(string @where, string orderby, global::System.Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal> doForAll, bool isQueryControlFields)
        {
            return SelectFavoriteProposals(@where, orderby, null, null, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// Selects FavoriteProposal.
        /// </summary>
        /// <param name="fqb">The FilterQueryBuilder instance</param>
        /// <param name="doForAll">The action delegate to do for all selected items.</param>
        /// <param name="isQueryControlFields">query extra control infomation for returned record.</param>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposals SelectFavoriteProposals(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.FilterQueryBuilder fqb, global::System.Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal> doForAll, bool isQueryControlFields)
        {
            // An unlimited builder is turned into -1, the value the main Select overload reads as
            // no Top clause.
            long maxRowCount = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectFavoriteProposals(maxRowCount, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// Selects FavoriteProposal.
        /// </summary>
        /// <param name="where">The where.</param>
        /// <param name="orderby">The order by.</param>
        /// <param name="parameterMapper">The parameter mapper.</param>
        /// <param name="parameterValues">The array of parameter values.</param>
        /// <param name="doForAll">The action delegate to do for all selected items.</param>
        /// <param name="isQueryControlFields">query extra control infomation for returned record.</param>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposals SelectFavoriteProposals(string @where, string orderby, Microsoft.Practices.EnterpriseLibrary.Data.IParameterMapper parameterMapper, object[] parameterValues, global::System.Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal> doForAll, bool isQueryControlFields)
        {
            return SelectFavoriteProposals(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// Selects FavoriteProposal.
        /// </summary>
        /// <param name="fqb">The FilterQueryBuilder instance</param>
        /// <param name="doForAll">The action delegate to do for all selected items.</param>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposals SelectFavoriteProposals(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.FilterQueryBuilder fqb, global::System.Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal> doForAll)
        {
            // Same as the overload above, but the user name columns are never queried.
            long maxRowCount = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectFavoriteProposals(maxRowCount, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        /// <summary>
        /// Selects FavoriteProposal.
        /// </summary>
        /// <param name="where">The where.</param>
        /// <param name="orderby">The order by.</param>
        /// <param name="parameterMapper">The parameter mapper.</param>
        /// <param name="parameterValues">The array of parameter values.</param>
        /// <param name="doForAll">The action delegate to do for all selected items.</param>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposals SelectFavoriteProposals(string @where, string orderby, Microsoft.Practices.EnterpriseLibrary.Data.IParameterMapper parameterMapper, object[] parameterValues, global::System.Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal> doForAll)
        {
            return SelectFavoriteProposals(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }


        /// <summary>
        /// Selects FavoriteProposal.
        /// </summary>
        /// <param name="MaxRowNumber">The max row count retrieved.</param>
        /// <param name="where">The where.</param>
        /// <param name="orderby">The order by.</param>
        /// <param name="parameterMapper">The parameter mapper.</param>
        /// <param name="parameterValues">The array of parameter values.</param>
        /// <param name="doForAll">The action delegate to do for all selected items.</param>
        /// <param name="isQueryControlFields">query extra control infomation for returned record.</param>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposals SelectFavoriteProposals(long MaxRowNumber, string @where, string orderby, Microsoft.Practices.EnterpriseLibrary.Data.IParameterMapper parameterMapper, object[] parameterValues, global::System.Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal> doForAll, bool isQueryControlFields)
        {
            // The mapper must match the select list: GetFullMap1 goes with the joined query that
            // adds the name columns, GetFullMap with the plain one.
            var rowMapper = isQueryControlFields ? ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Proposals.FavoriteProposalHelper.GetFullMap1() : ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Proposals.FavoriteProposalHelper.GetFullMap();
            var result = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposals();
            var dataProvider = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider;
            using(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.TransactionManager trm = dataProvider.CreateTransaction()) 
            {
                // The where text is pasted into the SQL as it stands, so it must be a valid SQL
                // condition; values belong in parameters bound through parameterMapper. Null or
                // empty means no filter at all.
                var whereSql = string.IsNullOrEmpty(@where) ? string.Empty : string.Format(" Where {0}", @where);
                var orderbySql = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
                // Topping is left out only when MaxRowNumber is exactly -1; any other value,
                // including 0 or a negative one, is written as "Top n", so 0 gives an empty
                // result. With isQueryControlFields the table is joined twice to SYS_BENUTZER,
                // once for CHG_USER and once for REC_USER, so the rows also carry ModifierName and
                // CreatorName. These are left outer joins, so a row whose user id has no match
                // still comes back, with that name null.
                string selectSql = isQueryControlFields ? string.Format("Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER\r\n    \t\t   \t\tLeft Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", MaxRowNumber==-1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereSql, orderbySql) : string.Format("Select {0} * from dbo.{1}{2}{3}", MaxRowNumber==-1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereSql, orderbySql);
                using (var dbc = trm.Database.GetSqlStringCommand(selectSql))
                {
                    dbc.CommandTimeout = dataProvider.DefaultCommandTimeout;
                    // Null entries in parameterValues are swapped for DBNull.Value before binding,
                    // so a null value reaches the database as SQL NULL. When a mapper is given,
                    // parameterValues must not be null or Select throws.
                    if (parameterMapper != null) parameterMapper.AssignParameters(dbc, parameterValues.Select(x=>x??global::System.DBNull.Value).ToArray());
                    using (var rs = trm.Database.ExecuteReader(dbc))
                    using (var nrs = new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataReader(rs))
                    {
                        while (nrs.Read())
                        {
                            var item = rowMapper.MapRow(nrs);
                            // doForAll runs before AcceptChanges, so any changes it makes to the
                            // item are accepted as the loaded state and are not seen as pending on
                            // a later save.
                            if (doForAll != null) doForAll(item);
                            item.AcceptChanges();
                            result.Add(item);
                        }
                    }
                }
            }
            return result;
        }
        #endregion SelectAll


        #region Save
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo Save(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal favoriteProposal)
        {
            var favoriteProposals = new global::System.Collections.Generic.List<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal>();
            // A single item is wrapped in a list so it goes through the same transactional path as
            // a batch.
            favoriteProposals.Add(favoriteProposal);
            return this.Save(favoriteProposals);
        }

        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo Save(global::System.Collections.Generic.IList<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal> favoriteProposals)
        {
            ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo result = null;
            using (var trm = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider.CreateTransaction())
            {
                // All items in the list are written in one transaction, so either every change is
                // committed or, on any exception, none is.
                trm.BeginTransaction();
                try
                {
                    this.Save(trm, favoriteProposals);
                    trm.Commit();
                }
                catch (global::System.Exception ex)
                {
                    trm.Rollback();
                    // Failures are not rethrown; the caller sees them only as the returned error
                    // info, and null means the save succeeded.
                    result = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo(ex);
                }
            }
            return result;
        }

        /// <summary>
        /// Persists the specified <see cref="T:ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal"/> to the database.
        /// </summary>
        /// <param name="trm">The transaction manager.</param>
        /// <param name="favoriteProposal">The <see cref="T:ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal"/> to be saved.</param>
        internal void Save(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.TransactionManager trm, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal favoriteProposal)
        {
            var favoriteProposals = new global::System.Collections.Generic.List<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal>();
            favoriteProposals.Add(favoriteProposal);
            this.Save(trm, favoriteProposals);
        }

        /// <summary>
        /// Saves the specified <see cref="T:ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal"/> list.
        /// </summary>
        /// <param name="favoriteProposals">The <see cref="T:ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal"/> list.</param>
        /// <param name="trm">The transaction manager.</param>
        internal void Save(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.TransactionManager trm, global::System.Collections.Generic.IList<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal> favoriteProposals)
        {
			global::System.Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.TransactionManager, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal> dohandle = (tm, p) =>
			{
			};
			global::System.Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.TransactionManager, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.FavoriteProposal> dosth = (tm, p) =>
			{
			};
			// The two hooks and the final action are empty here, so DataHelper.Save only does its
			// own work for each item.
			ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.Save(trm,
				favoriteProposals, dohandle, dosth, p => { },
                this._CoreStartupInfo
			);
        }
        #endregion Save
        #region Count
        /// <summary>
        /// Returns the number of rows matching the given filter.
        /// </summary>
        /// <param name="fqb">The FilterQueryBuilder instance</param>
        /// <returns></returns>
        public int CountFavoriteProposals(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.FilterQueryBuilder fqb)
        {
            return CountFavoriteProposals(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        /// <summary>
        /// Returns the number of rows matching the given filter.
        /// </summary>
        /// <param name="where">The where.</param>
        /// <returns></returns>
        public int CountFavoriteProposals(string @where)
        {
            return CountFavoriteProposals(@where, null, null);
        }

        /// <summary>
        /// Returns the number of rows matching the given filter.
        /// </summary>
        /// <param name="where">The where.</param>
        /// <param name="parameterMapper">The parameter mapper.</param>
        /// <param name="parameterValues">The array of parameter values.</param>
        /// <returns></returns>
        public int CountFavoriteProposals(string @where, Microsoft.Practices.EnterpriseLibrary.Data.IParameterMapper parameterMapper, object[] parameterValues)
        {
            int result = -1;
            var dataProvider = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider;
            using (ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.TransactionManager trm = dataProvider.CreateTransaction())
            {
                var whereSql = string.IsNullOrEmpty(@where) ? string.Empty : string.Format(" Where {0}", @where);
                // The filtered select is wrapped in a derived table aliased _main, so a where
                // clause written for the Select overloads that names dbTableName as a qualifier
                // may not resolve here.
                var selectSql = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereSql);
                using (var dbc = trm.Database.GetSqlStringCommand(selectSql))
                {
                    dbc.CommandTimeout = dataProvider.DefaultCommandTimeout;
                    // This is guarded on parameterValues, not on parameterMapper, so passing
                    // values with a null mapper throws here; a mapper with null values skips
                    // binding.
                    if (parameterValues != null) parameterMapper.AssignParameters(dbc, parameterValues.Select(x=>x??global::System.DBNull.Value).ToArray());
                    // count(0) returns an int for SQL Server, so the cast holds; the starting
                    // value -1 is only returned if the cast or query never sets result, which
                    // would mean an exception instead.
                    result = (int)trm.Database.ExecuteScalar(dbc);
                }
            }
            return result;
		}
		#endregion Count
		#endregion Methods
	}
}
