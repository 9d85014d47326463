/*
 * Reads, counts and saves DatabasePermission records in SQL Server through the shared
 * DataRepository.Provider. Every select overload funnels into the seven-argument
 * SelectDatabasePermissions. That method builds a "Select [Top n] ..." string from caller-supplied
 * where and order-by fragments, binds optional parameters and maps each row. Saves collect records
 * into a list and hand them to DataHelper.Save, either inside a transaction this class opens and
 * commits or inside one the caller supplies. The table name and primary-key column name are
 * static, resolved once from DatabasePermission's metadata and shared by every query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseSystem.SystemManagement.ProgrammingData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Microsoft.Data.SqlClient;
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
    /// <summary>
    /// SqlDatabasePermissionsRepository
    /// </summary>
	public class SqlDatabasePermissionsRepository : global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.IDatabasePermissionsRepository
    { 	        
        /// <summary>
        /// Startup info forwarded to DataHelper.Save; stays null when the parameterless constructor
        /// is used.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo = null;

        #region Constructors
        public SqlDatabasePermissionsRepository()
        {
        }

        public SqlDatabasePermissionsRepository(ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
        }
        #endregion

        #region ILeegooBuilderProvider Members
        public global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ILeegooBuilderProvider CurrentProvider
        {
            // Not held per instance, so every repository sees the same current provider.
            get { return DataRepository.Provider; }
        }
        #endregion
        
        #region Load By Primary Key Functions

        /// <summary>
    	///	Loads a single record from the DatabasePermission table.
    	/// </summary>
        public DatabasePermission LoadByPrimaryKey(global::System.Guid primaryKeyValue)
        {			
            // Filters on the primary-key column qualified by the table name, with the key value
            // supplied as the single parameter @p1.
            string where = string.Format("{0}.{1}=@p1", dbTableName , dbFieldNamePrimaryKey);

            var filter = new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.PrimaryKeyParameterMapper();
            object[] values = new object[]{ primaryKeyValue};

            // SingleOrDefault yields null when no row matches and throws if the key somehow
            // matches more than one row.
            return SelectDatabasePermissions(where, null, filter, values, null).SingleOrDefault();
		}

        /// <summary>
    	///	Loads rows from the DatabasePermission table using sql string
    	/// </summary>
        public DatabasePermissions SelectDatabasePermissions(string where, string orderby, Action<DatabasePermission> doForAll)
        {
            return SelectDatabasePermissions(where, orderby, null, null, doForAll);
        }

        /// <summary>
        /// Same lookup as the other LoadByPrimaryKey, but can also fetch the creator and modifier
        /// user names.
        /// </summary>
        public DatabasePermission LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields)
        {			
            string where = string.Format("{0}.{1}=@p1", dbTableName , dbFieldNamePrimaryKey);

            var filter = new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.PrimaryKeyParameterMapper();
            object[] values = new object[]{ primaryKeyValue};

            return SelectDatabasePermissions(where, null, filter, values, null, isQueryControlFields).SingleOrDefault();
		}
        public DatabasePermissions SelectDatabasePermissions(string where, string orderby, Action<DatabasePermission> doForAll, bool isQueryControlFields)
        {
            return SelectDatabasePermissions(where, orderby, null, null, doForAll, isQueryControlFields);
        }
        public DatabasePermissions SelectDatabasePermissions(Persistence.Data.FilterQueryBuilder fqb, Action<DatabasePermission> doForAll, bool isQueryControlFields)
        {
            // -1 is the sentinel the main select uses to omit the Top clause, so an unlimited
            // builder returns all matching rows.
            long maxRowNumber = (!fqb.MaxRowNumberUnlimited) ? fqb.MaxRowNumber : -1;
            // The builder's where text, order-by, parameter mapper and values are passed straight
            // through.
            return SelectDatabasePermissions(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }
        /// <summary>
    	///	Loads rows from the DatabasePermission table using sql string
    	/// </summary>
        public DatabasePermissions SelectDatabasePermissions(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<DatabasePermission> doForAll, bool isQueryControlFields)
        {
            // -1 means no row limit.
            return SelectDatabasePermissions(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }
        public DatabasePermissions SelectDatabasePermissions(Persistence.Data.FilterQueryBuilder fqb, Action<DatabasePermission> doForAll)
        {
            long maxRowNumber = (!fqb.MaxRowNumberUnlimited) ? fqb.MaxRowNumber : -1;
            // Builder-based select without the joined control-field columns.
            return SelectDatabasePermissions(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }
        /// <summary>
    	///	Loads rows from the DatabasePermission table using sql string
    	/// </summary>
        public DatabasePermissions SelectDatabasePermissions(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<DatabasePermission> doForAll)
        {
            // Plain select of the table's own columns, no row limit.
            return SelectDatabasePermissions(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }
        /// <summary>
    	///	Loads rows from the DatabasePermission table using sql string
    	/// </summary>
        public DatabasePermissions SelectDatabasePermissions(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<DatabasePermission> doForAll, bool isQueryControlFields)
        {
            // Get the map for this class
            IRowMapper<DatabasePermission> rowMapper = (isQueryControlFields)
                                                       ? DatabasePermissionHelper.GetFullMap1()
                                                       : DatabasePermissionHelper.GetFullMap();

		    // Returned even when no row matches, so callers get an empty list rather than null.
		    DatabasePermissions objList = new DatabasePermissions();
            
		    LeegooBuilderProvider db = DataRepository.Provider;			
            // The transaction manager only supplies the Database used to run the query; no
            // transaction is begun for reading.
            using (TransactionManager trm = db.CreateTransaction())
            {
                // The fragment is inserted verbatim, so it must be valid SQL for this table and
                // literal values belong in parameters.
                string whereClause = (string.IsNullOrEmpty(@where)) ? string.Empty : string.Format(" Where {0}", @where);
                string orderbyClause = (string.IsNullOrEmpty(@orderby)) ? string.Empty : string.Format(" Order By {0}", @orderby);

                // With control fields, SYS_BENUTZER is joined twice, on CHG_USER for ModifierName
                // and on REC_USER for CreatorName; the row map picked above must match this column
                // set. Example: MaxRowNumber 10, no order-by, plain branch gives "Select Top 10 *
                // from dbo.<table> Where <where>".
                string sqlcmd = (isQueryControlFields)
                                ? string.Format("Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER\r\n    \t\t   \t\tLeft Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", ((MaxRowNumber == -1) ? string.Empty : ("Top " + MaxRowNumber.ToString())), dbTableName, whereClause, orderbyClause)
                                : string.Format("Select {0} * from dbo.{1}{2}{3}", ((MaxRowNumber == -1) ? string.Empty : ("Top " + MaxRowNumber.ToString())), dbTableName, whereClause, orderbyClause);

                using (DbCommand cmd = trm.Database.GetSqlStringCommand(sqlcmd))
                {
                    // Timeout comes from the provider, not the command's default.
                    cmd.CommandTimeout = db.DefaultCommandTimeout;

                    if (parameterMapper != null)
                    {
                        // Null entries become DBNull.Value so they bind as SQL NULL.
                        // parameterValues must not be null whenever a mapper is given, or Select
                        // throws.
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }

                    using (NullableDataReader rdr = new NullableDataReader(trm.Database.ExecuteReader(cmd)))
                    {
                        while (rdr.Read())
                        {
			                DatabasePermission dbObj = rowMapper.MapRow(rdr);
			
                            if (doForAll != null)
                            {
                                // The callback sees each object before AcceptChanges is called on
                                // it and before it joins the list.
                                doForAll(dbObj);
                            }
			                // Marks the freshly loaded object's state as its baseline.
			                dbObj.AcceptChanges();
                            objList.Add(dbObj);
                        }
                    }
                }
            }
		    return objList;
        }
        #endregion
        #region Save Functions

        /// <summary>
        /// Wraps the single record so it follows the same transactional list path.
        /// </summary>
        public CoreErrorInfo Save (DatabasePermission databasePermission)
        {
            var p = new List<DatabasePermission>();
            p.Add(databasePermission);

            return Save(p);
        }

        public CoreErrorInfo Save (IList<DatabasePermission> databasePermissions)
        {
            // Stays null on success; a non-null value means the whole batch was rolled back.
            CoreErrorInfo errorInfo = null;

            using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
            {
                // All records share one transaction, so one failure undoes every record in the
                // batch.
                tm.BeginTransaction();
                try
                {
                    Save(tm, databasePermissions);

                    tm.Commit();
                }
                catch (Exception ex)
                {
                    tm.Rollback();
                    // The exception is captured rather than rethrown, so callers must inspect the
                    // returned value.
                    errorInfo = new CoreErrorInfo(ex);
                }
            }
            return errorInfo;
        }

        /// <summary>
        /// For callers that already own a transaction; commit and rollback are left to them.
        /// </summary>
        internal void Save(TransactionManager trm, DatabasePermission databasePermission)
        {
            var p = new List<DatabasePermission>();
            p.Add(databasePermission);

            Save(trm, p);
        }

        internal void Save(TransactionManager trm, IList<DatabasePermission> databasePermissions)
        {
            // The three callbacks are no-ops, so DataHelper.Save does its generic work with no
            // extra steps for this type.
            Persistence.Data.DataHelper.Save(trm, databasePermissions, (tm, p) => { }, 
                                                                       (tm, p) => { },
                                                                       (p) => { }, 
                                                                       _CoreStartupInfo);
        }
        #endregion
        #region Misc
        /// <summary>
        /// Only the builder's where clause and parameters are used; its row limit and order-by do
        /// not affect the count.
        /// </summary>
        public int CountDatabasePermissions(FilterQueryBuilder fqb)
        {
            return CountDatabasePermissions(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        public int CountDatabasePermissions(string where)
        {
            return CountDatabasePermissions(where, null, null);
        }

        public int CountDatabasePermissions(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            // Replaced by the query result.
            int retval = -1;
            
		    LeegooBuilderProvider db = DataRepository.Provider;			
            using (TransactionManager trm = db.CreateTransaction())
            {
                string whereClause = (string.IsNullOrEmpty(@where)) ? string.Empty : string.Format(" Where {0}", @where);
                // Counts rows of a subquery in which the table is aliased _main, wrapped again as
                // _sq_.
                string countQuery = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);

                using (DbCommand cmd = trm.Database.GetSqlStringCommand(countQuery))
                {
                    cmd.CommandTimeout = db.DefaultCommandTimeout;

                    // Parameters are bound only when values are supplied; the mapper is then used
                    // directly.
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }

                    // count(0) returns an SQL int, which is what makes the direct cast to int
                    // valid.
                    retval = (int) trm.Database.ExecuteScalar(cmd);
                }
            }
            return retval;
        }

        #endregion
        #region

        /// <summary>
        /// Computed once at type initialization; Single() requires DatabasePermission to have
        /// exactly one key property, otherwise the type fails to initialize.
        /// </summary>
        private static string dbFieldNamePrimaryKey = Persistence.Data.DataHelper.GetFieldName(typeof (DatabasePermission), Persistence.Data.DataHelper.KeyPropertiesCache(typeof (DatabasePermission)).Single().Name);
        
        /// <summary>
        /// Table name used in every query here, always prefixed with the dbo schema.
        /// </summary>
        private static string dbTableName = Persistence.Data.DataHelper.GetTableName(typeof (DatabasePermission));
        #endregion

    } // SqlDatabasePermissionsRepository

} // namespace
