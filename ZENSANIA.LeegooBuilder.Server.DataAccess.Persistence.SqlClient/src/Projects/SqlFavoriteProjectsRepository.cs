using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Projects
{
	/// <summary>
	/// This class is the datasource for the FavoriteProject, which represents the SQL Server implementation for IFavoriteProjectsRepository
	/// </summary>
	public class SqlFavoriteProjectsRepository : IFavoriteProjectsRepository, IBaseRepository
	{
		
		/// <summary>
		/// Evaluated once per type load. Single() throws unless FavoriteProject has exactly one key
		/// property, which would make the type initializer fail on first use.
		/// </summary>
		private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(FavoriteProject), DataHelper.KeyPropertiesCache(typeof(FavoriteProject)).Single().Name);
		private static string dbTableName = DataHelper.GetTableName(typeof(FavoriteProject));
		
		private ICoreStartupInfo _CoreStartupInfo;
		
		
		public FavoriteProjects LoadByUserId(Guid userId)
		{
			SqlDatabase db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
			FavoriteProjects favoriteProjectList = new FavoriteProjects();
			// The table name is written out here instead of using dbTableName, and the query runs
			// directly on the current database without a transaction manager.
			string sqlCommand = @"select * from dbo.KONFIG_FAVORITEPROJEKT where SYS_BENUTZER_ID = @SYS_BENUTZER_ID";

			using (DbCommand dbCommand = db.GetSqlStringCommand(sqlCommand))
			{
				db.AddInParameter(dbCommand, "@SYS_BENUTZER_ID", DbType.Guid, userId);

				using (IDataReader dataReader = db.ExecuteReader(dbCommand))
				{
					using (NullableDataReader nullableDataReader = new NullableDataReader(dataReader))
					{
						while (nullableDataReader.Read())
						{
							var favoriteProject = new FavoriteProject();
							FavoriteProjectHelper.FullMap(favoriteProject, nullableDataReader);
							// Marks the freshly mapped entity as unchanged, so saving it
							// unmodified writes nothing for it.
							favoriteProject.AcceptChanges();
							favoriteProjectList.Add(favoriteProject);
						}
					}
				}
			}

			return favoriteProjectList;
		}

		public SqlFavoriteProjectsRepository()
		{
		}

		public SqlFavoriteProjectsRepository(ICoreStartupInfo coreStartupInfo)
		{
			this._CoreStartupInfo = coreStartupInfo;
		}

		public ILeegooBuilderProvider CurrentProvider
		{
			get { return ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider; }
		}

		public FavoriteProject LoadByPrimaryKey(Guid primaryKeyValue)
		{
			// PrimaryKeyParameterMapper binds the single value to @p1. SingleOrDefault returns
			// null when no row matches and throws if the key matches more than one row.
			return this.SelectFavoriteProjects(
				string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
				null,
				new PrimaryKeyParameterMapper(),
				new object[] { primaryKeyValue },
				null)
					.SingleOrDefault();
		}

		/// <summary>
		/// Retrieves DataEntities from the data source repository.
		/// </summary> 
		/// <param name="where">A sql filter (should not include the where keyword)</param>
		/// <param name="orderby">An order by clause (should not include the order by keywords)</param>
		/// <param name="doForAll">Action to perform on all the data entities</param>
		/// <returns>The collection of entity objects.</returns>
		public FavoriteProjects SelectFavoriteProjects(string @where, string orderby, Action<FavoriteProject> doForAll)
		{
			// With no mapper, no parameters are assigned, so the filter must not contain parameter
			// placeholders.
			return this.SelectFavoriteProjects(@where, orderby, null, null, doForAll);
		}

		public FavoriteProject LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
		{
			return this.SelectFavoriteProjects(
				string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
				null,
				new PrimaryKeyParameterMapper(),
				new object[] { primaryKeyValue },
				null,
				isQueryControlFields)
					.SingleOrDefault();
		}

		/// <summary>
		/// Retrieves DataEntities from the data source repository.
		/// </summary> 
		/// <param name="where">A sql filter (should not include the where keyword)</param>
		/// <param name="orderby">An order by clause (should not include the order by keywords)</param>
		/// <param name="doForAll">Action to perform on all the data entities</param>
		/// <param name="isQueryControlFields">whether or not query control fields</param>
		/// <returns>The collection of entity objects.</returns>
		public FavoriteProjects SelectFavoriteProjects(string @where, string orderby, Action<FavoriteProject> doForAll, bool isQueryControlFields)
		{
			return this.SelectFavoriteProjects(@where, orderby, null, null, doForAll, isQueryControlFields);
		}

		/// <summary>
		/// Retrieves DataEntities from the data source repository.
		/// </summary>
		/// <param name="fqb">Filter query builder</param>
		/// <param name="doForAll">Action to perform on all the data entities</param>
		/// <param name="isQueryControlFields">whether or not query control fields</param>
		/// <returns>The collection of entity objects.</returns> 
		public FavoriteProjects SelectFavoriteProjects(FilterQueryBuilder fqb, Action<FavoriteProject> doForAll, bool isQueryControlFields)
		{
			// An unlimited builder is translated to the -1 sentinel understood by the core
			// overload.
			var _max_row_number = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return this.SelectFavoriteProjects(_max_row_number, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
		}

		/// <summary>
		/// Retrieves DataEntities from the data source repository.
		/// </summary>
		/// <param name="where">A sql filter (should not include the where keyword)</param>
		/// <param name="orderby">An order by clause (should not include the order by keywords)</param>
		/// <param name="parameterMapper">Parameters mapper</param>
		/// <param name="parameterValues">Parameter values</param>
		/// <param name="doForAll">Action to perform on all the data entities</param>
		/// <param name="isQueryControlFields">whether or not query control fields</param> 
		/// <returns>The collection of entity objects.</returns>
		public FavoriteProjects SelectFavoriteProjects(string @where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<FavoriteProject> doForAll, bool isQueryControlFields)
		{
			// -1 requests all rows, with no TOP limit.
			return this.SelectFavoriteProjects(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}

		/// <summary>
		/// Retrieves the maximum number of DataEntities from the data source repository.
		/// </summary>
		/// <param name="fqb">Filter query builder</param>
		/// <param name="doForAll">Action to perform on all the data entities</param>
		/// <returns>The collection of entity objects.</returns>
		public FavoriteProjects SelectFavoriteProjects(FilterQueryBuilder fqb, Action<FavoriteProject> doForAll)
		{
			var _max_row_number = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return this.SelectFavoriteProjects(_max_row_number, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
		}

		/// <summary>
		/// Retrieves the maximum number of DataEntities from the data source repository.
		/// </summary>
		/// <param name="where">A sql filter (should not include the where keyword)</param>
		/// <param name="orderby">An order by clause (should not include the order by keywords)</param>
		/// <param name="parameterMapper">Parameters mapper</param>
		/// <param name="parameterValues">Parameter values</param>
		/// <param name="doForAll">Action to perform on all the data entities</param>
		/// <returns>The collection of entity objects.</returns>
		public FavoriteProjects SelectFavoriteProjects(string @where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<FavoriteProject> doForAll)
		{
			return this.SelectFavoriteProjects(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}

		/// <summary>
		/// Retrieves DataEntities from the data source repository.
		/// </summary>
		/// <param name="MaxRowNumber">The maximum amount of rows</param>
		/// <param name="where">A sql filter (should not include the where keyword)</param>
		/// <param name="orderby">An order by clause (should not include the order by keywords)</param>
		/// <param name="parameterMapper">Parameters mapper</param>
		/// <param name="parameterValues">Parameter values</param>
		/// <param name="doForAll">Action to perform on all the data entities</param>
		/// <param name="isQueryControlFields">whether or not query control fields</param>
		/// <returns>The collection of entity objects.</returns>
		public FavoriteProjects SelectFavoriteProjects(long MaxRowNumber, string @where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<FavoriteProject> doForAll, bool isQueryControlFields)
		{
			IRowMapper<FavoriteProject> rowMapper;
			if (isQueryControlFields)
				rowMapper = FavoriteProjectHelper.GetFullMap1();
			else
				rowMapper = FavoriteProjectHelper.GetFullMap();

			var favoriteProjectList = new FavoriteProjects();

			LeegooBuilderProvider db = DataRepository.Provider;

			// This transaction manager is used only to reach its Database. No BeginTransaction is
			// called, so reads run outside an explicit transaction.
			using (TransactionManager transactionManager = db.CreateTransaction())
			{
				// Callers pass the filter and the sort without the WHERE or ORDER BY keywords, and
				// they are inserted as given. An empty or null string omits the clause.
				string strWhereClause = string.IsNullOrEmpty(@where) ? string.Empty : string.Format(" Where {0}", @where);
				string strOrderBy = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
				// -1 is the sentinel for "no row limit" and adds no TOP clause. Any other value
				// becomes a TOP prefix, so 50 gives "Select Top 50 * from dbo.<table>...". With -1
				// the empty prefix leaves a double space, which SQL Server accepts.
				var selectPropertyContent = MaxRowNumber == (long)-1 ? string.Empty : "Top " + MaxRowNumber;
				// Control fields join SYS_BENUTZER twice: alias b on CHG_USER gives ModifierName,
				// and alias c on REC_USER gives CreatorName. Outer joins keep rows whose user ids
				// match no user, with null names. Only GetFullMap1 is chosen for this shape, so it
				// must stay in step with these column aliases.
				string sqlCommand = !isQueryControlFields ?
					string.Format("Select {0} * from dbo.{1}{2}{3}", selectPropertyContent, dbTableName, strWhereClause, strOrderBy) :
					string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", selectPropertyContent, dbTableName, strWhereClause, strOrderBy);

				using (DbCommand dbCommand = transactionManager.Database.GetSqlStringCommand(sqlCommand))
				{
					dbCommand.CommandTimeout = db.DefaultCommandTimeout;
					if (parameterMapper != null)
					{
						// Null entries are replaced by DBNull.Value so that they reach SQL Server
						// as NULL parameters. Values are matched to parameters by the mapper, in
						// array order.
						parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x == null ? DBNull.Value : x).ToArray());
					}

					using (IDataReader dataReader = transactionManager.Database.ExecuteReader(dbCommand))
					{
						using (NullableDataReader nullableDataReader = new NullableDataReader(dataReader))
						{
							while (nullableDataReader.Read())
							{
								var favoriteProject = rowMapper.MapRow(nullableDataReader);
								if (doForAll != null)
								{
									doForAll(favoriteProject);
								}
								// AcceptChanges runs after doForAll, so edits made by the action
								// count as loaded state and not as pending changes for a later
								// Save.
								favoriteProject.AcceptChanges();
								favoriteProjectList.Add(favoriteProject);
							}
						}
					}
				}
			}

			return favoriteProjectList;
		}

		/// <summary> 
		/// Saves a FavoriteProject
		/// </summary>
		/// <param name="favoriteProject">The FavoriteProject</param>
		public CoreErrorInfo Save(FavoriteProject favoriteProject)
		{
			// A single entity is wrapped in a list so that it goes through the same transactional
			// path as a batch.
			var favoriteProjectList = new List<FavoriteProject>();
			favoriteProjectList.Add(favoriteProject);

			return this.Save(favoriteProjectList);
		}

		/// <summary>
		/// Saves a list of FavoriteProjects
		/// </summary>
		/// <param name="favoriteProjects">The list of FavoriteProjects</param>
		public CoreErrorInfo Save(IList<FavoriteProject> favoriteProjects)
		{
			CoreErrorInfo errorInfo = null;
			using (TransactionManager tx = DataRepository.Provider.CreateTransaction())
			{
				// All entities are written in one transaction, so a failure on any item undoes the
				// whole list.
				tx.BeginTransaction();

				try
				{
					Save(tx, favoriteProjects);
					tx.Commit();
				}
				catch (Exception ex)
				{
					// Any exception is rolled back and returned as CoreErrorInfo instead of being
					// rethrown. A null return means the commit succeeded.
					tx.Rollback();
					errorInfo = new CoreErrorInfo(ex);
				}
			}

			return errorInfo;
		}

		/// <summary> 
		/// Saves a FavoriteProject
		/// </summary>
		/// <param name="trm">The transaction manager</param> 
		/// <param name="favoriteProject">The FavoriteProject</param>
		internal void Save(TransactionManager trm, FavoriteProject favoriteProject)
		{
			// The caller owns trm, along with its begin, commit and rollback. This overload only
			// writes.
			var favoriteProjectList = new List<FavoriteProject>();
			favoriteProjectList.Add(favoriteProject);

			Save(trm, favoriteProjectList);
		}

		/// <summary>
		/// Saves a list of FavoriteProjects
		/// </summary>
		/// <param name="trm">The transaction manager</param> 
		/// <param name="favoriteProjects">The list of FavoriteProjects</param>
		internal void Save(TransactionManager trm, IList<FavoriteProject> favoriteProjects)
		{
			// The empty delegates mean no extra work runs before or after each entity is saved.
			// _CoreStartupInfo is null when the parameterless constructor was used.
			DataHelper.Save<FavoriteProject>(trm, favoriteProjects, (tm, p) => { }, (tm, p) => { }, (p) => { }, this._CoreStartupInfo);
		}

		/// <summary>  	
		/// Gets the total number of FavoriteProjects
		/// </summary>
		/// <returns>int</returns>
		public int CountFavoriteProjects(FilterQueryBuilder fqb)
		{
			// The builder's MaxRowNumber and OrderBy are ignored here, because a count needs
			// neither.
			return this.CountFavoriteProjects(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
		}

		/// <summary>
		/// Gets the total number of FavoriteProjects
		/// </summary>
		/// <param name="where">A sql filter (should not include the where keyword)</param>
		/// <returns>int</returns>
		public int CountFavoriteProjects(string @where)
		{
			return this.CountFavoriteProjects(@where, null, null);
		}

		/// <summary>
		/// Gets the total number of FavoriteProjects
		/// </summary>
		/// <param name="where">A sql filter (should not include the where keyword)</param>
		/// <param name="parameterMapper">Parameters mapper</param>
		/// <param name="parameterValues">Parameter values</param> 
		/// <returns>int</returns>
		public int CountFavoriteProjects(string @where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			int results = -1;
			LeegooBuilderProvider db = DataRepository.Provider;

			using (TransactionManager transactionManager = db.CreateTransaction())
			{
				string strWhereClause = string.IsNullOrEmpty(@where)
					? string.Empty
					: string.Format(" Where {0}", @where);

				// The filtered select is wrapped in a subquery aliased _sq_, so a where clause
				// may refer to the table by its name. count(0) yields an int, which is
				// what the cast below expects.
				string sqlCommand = string.Format(
					"select count(0) from (Select * from dbo.{0}{1}) as _sq_",
					dbTableName,
					strWhereClause);

				using (DbCommand dbCommand = transactionManager.Database.GetSqlStringCommand(sqlCommand))
				{
					dbCommand.CommandTimeout = db.DefaultCommandTimeout;
					// Parameters are assigned whenever values are given, so a mapper must
					// accompany them.
					if (parameterValues != null)
					{
						parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x == null ? DBNull.Value : x).ToArray());
					}

					// ExecuteScalar always returns a row for count, so the initial -1 is replaced
					// unless the call throws.
					results = (int)transactionManager.Database.ExecuteScalar(dbCommand);
				}
			}

			return results;
		}
		
	} // end class
} // end namespace
