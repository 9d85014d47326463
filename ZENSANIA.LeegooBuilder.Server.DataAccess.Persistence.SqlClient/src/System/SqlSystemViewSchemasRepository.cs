/*
 * Reads, creates, copies, saves, deletes and counts SystemViewSchema records. All reads run
 * through the seven-argument SelectSystemViewSchemas, which builds a SELECT against the table
 * whose name comes from SystemViewSchema's mapping, binds parameters and maps each row. When
 * control fields are requested, it also joins SYS_BENUTZER for creator and modifier names. Save
 * and CopySystemSchema run inside a provider transaction and roll back on failure, and
 * DeleteByPrimaryKey first checks that no SYS_BENUTZER row references the schema. The user written
 * to REC_USER/CHG_USER and the command timeout are captured once, at construction.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
	#region SqlSystemViewSchemasRepository
	
	public class SqlSystemViewSchemasRepository : ISystemViewSchemasRepository, IBaseRepository
	{
		#region Load For Startup
		public SystemViewSchemas LoadSystemViewSchemaHeaders()
		{
		    // No where clause, no order and no row limit, so every row of the table is read.
		    return this.SelectSystemViewSchemas(null, null, (Action<SystemViewSchema>)null);
		}
		public SystemViewSchemas LoadSystemViewSchemaHeaders(string viewSchemaType)
		{
			var map = new OneParameterMapper();

			// The column name is resolved from the mapping of the "Type" property, and the single
			// value in the array is the one the where clause refers to as @p1.
			return this.SelectSystemViewSchemas(
				String.Format("{0}=@p1", SqlSystemViewSchemasRepository.dbFieldNameSchemaType),
				null,
				map, new object[] { viewSchemaType },
                (Action<SystemViewSchema>)null);
		}

		public SystemViewSchema LoadByName(string name)
		{
			var map = new OneParameterMapper();

			var res =  this.SelectSystemViewSchemas(
				String.Format("{0}=@p1", SqlSystemViewSchemasRepository.dbFieldNameSchemaName),
				null,
				map, new object[] { name }, (Action<SystemViewSchema>)null);

			// Yields null when no schema has this name and throws InvalidOperationException when
			// more than one row matches.
			return res.SingleOrDefault();
		}
		#endregion
       
        #region New
		public SystemViewSchema NewSystemViewSchema()
		{
		    var systemViewSchema = new SystemViewSchema();
            // The record exists only in memory with a fresh GUID key until it is passed to Save.
            systemViewSchema.SystemViewHeaderID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
            _CoreStartupInfo.AssignRecControlFields(systemViewSchema);
			return systemViewSchema;

		}
		#endregion

		#region DeleteByPrimaryKey
		/// <summary>
		/// Returns null on success; every failure, including the in-use check, is returned as a
		/// CoreErrorInfo instead of being thrown.
		/// </summary>
		public CoreErrorInfo DeleteByPrimaryKey(Guid primaryKeyValue)
		{
			CoreErrorInfo cei = null;
			try
			{
				// check that the schema is not used by any LBUsers
				var db = (SqlDatabase)DataRepository.Provider.CurrentDatabase; 
				// Counts users whose SYS_CUSTOMIZEKP_ID points at the schema about to be deleted.
				string sqlCheckString = "SELECT COUNT(*) FROM SYS_BENUTZER WHERE SYS_CUSTOMIZEKP_ID = @SYS_CUSTOMIZEKP_ID";

				using (var cmd = db.GetSqlStringCommand(sqlCheckString ))
				{
					db.AddInParameter(cmd, "@SYS_CUSTOMIZEKP_ID", DbType.Guid, primaryKeyValue);
					using (var conn = db.CreateConnection())
					{
					conn.Open();
					int cUsed = (Int32)db.ExecuteScalar(cmd);
					// Any referencing user stops the delete; the exception is caught below and
					// turned into the returned error.
					if (cUsed > 0)
						throw CanNotDeleteBecauseUsedByLBUser.Create();
					conn.Close();
					conn.Dispose();
					}
				}
				// Reached only when the count was zero.
				DataHelper.DeleteRecodByPrimaryKey<SystemViewSchema>(new object[] { primaryKeyValue });
			}
			catch(Microsoft.Data.SqlClient.SqlException e)
			{
				// Keeps the SQL Server error number in Tag so callers can tell server errors apart
				// by code.
				cei = new CoreErrorInfo(e) { Tag = e.Number };
			}
			catch(Exception ex)
			{
				cei = new CoreErrorInfo(ex) ;
			}
			return cei;
		}

        #endregion

        #region Copy Schema
		/// <summary>
		/// Creates a new schema header with the given name and type and duplicates all
		/// SYS_CUSTOMIZEPO rows of headerID under it, in one transaction.
		/// </summary>
		public SystemViewSchemaResponse CopySystemSchema(Guid headerID, string newName, string newType)
		{
			var res = new SystemViewSchemaResponse();
            Guid newID;
			using (var tm = DataRepository.Provider.CreateTransaction())
			{
                tm.BeginTransaction();
                // The new key is drawn inside the same transaction, so it is fixed before the
                // insert batch runs.
                newID = DataHelper.GetNewGuid(tm);
				// The first insert copies nothing from the old header; only the new name, new type
				// and user columns are set. The second insert copies every position row of
				// @OldKP_ID and stamps REC_USER/CHG_USER with the current user. If the old header
				// has no positions, the new header is still created, with none.
				using(var cmd = tm.Database.GetSqlStringCommand(@"
                    BEGIN
                        -- create new Schema
                        insert into SYS_CUSTOMIZEKP (SYS_CUSTOMIZEKP_ID,NAME,REC_USER,CHG_USER,TYP)
	                        SELECT @NewKP_ID,@NewName,@REC_USER,@CHG_USER,@NewType
    -- copy CUSTOMIZEPO items
	insert into SYS_CUSTOMIZEPO (SYS_CUSTOMIZEKP_ID,MODNAME,TABNAME,FIELDNAME,STATUS,POSI,VIEWONLY,ANWEISUNG,NACHKOMMASTELLEN,VIEWCODE,DATATYP,REC_USER,CHG_USER,TABNO,FIXED,FIELDCATEGORY,COMMENT,FONT_ATTRIBUTES)
	   SELECT @NewKP_ID,MODNAME,TABNAME,FIELDNAME,STATUS,POSI,VIEWONLY,ANWEISUNG,NACHKOMMASTELLEN,VIEWCODE,DATATYP,@REC_USER,@CHG_USER,TABNO,FIXED,FIELDCATEGORY,COMMENT,FONT_ATTRIBUTES
		FROM SYS_CUSTOMIZEPO WHERE SYS_CUSTOMIZEKP_ID=@OldKP_ID

                    END")
                )
				{
					cmd.CommandTimeout = this.CommandTimeout;
					tm.Database.AddInParameter(cmd, "@NewKP_ID", DbType.Guid, newID);
					tm.Database.AddInParameter(cmd, "@OldKP_ID", DbType.Guid, headerID);
					tm.Database.AddInParameter(cmd, "@NewName", DbType.String, newName);
					// rec_chg_user is DBNull.Value when no login user is known, which sends SQL
					// NULL.
					tm.Database.AddInParameter(cmd, "@REC_USER", DbType.Guid, rec_chg_user);
					tm.Database.AddInParameter(cmd, "@CHG_USER", DbType.Guid, rec_chg_user);
					tm.Database.AddInParameter(cmd, "@NewType", DbType.String, newType);
					try
					{
                        Utility.ExecuteNonQuery(tm, cmd);
                        tm.Commit();
					}
					catch(Exception e)
					{
						// On failure the transaction is rolled back and the response comes back
						// with ErrorInfo set and ObjectData left unset.
						res.ErrorInfo = new CoreErrorInfo(e);
						tm.Rollback();
						return res;
					}
				}
			}
            // Runs after commit and outside the transaction, so ObjectData holds the row as
            // stored, including values the database filled in.
            res.ObjectData = LoadByPrimaryKey(newID);
			return res;
		}
		#endregion

		#region CreateRepository
		private object rec_chg_user;
		private int CommandTimeout;

		/// <summary>
		/// This constructor leaves _CoreStartupInfo null, so the recording user becomes DBNull.
		/// </summary>
		public SqlSystemViewSchemasRepository()
		{
            OnCreated();
		}

		private void OnCreated()
		{
			// Either a missing startup info or a null LoginUserID ends up as DBNull.Value on the
			// next line.
			rec_chg_user = _CoreStartupInfo?.LoginUserID;
			rec_chg_user = rec_chg_user ?? DBNull.Value;
            CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
		}

		private ICoreStartupInfo _CoreStartupInfo;

		public SqlSystemViewSchemasRepository(ICoreStartupInfo coreStartupInfo)
		{
            _CoreStartupInfo = coreStartupInfo;
            OnCreated();
		}

		#endregion

		#region CurrentProvider
		public ILeegooBuilderProvider CurrentProvider
		{
			get
			{
				return DataRepository.Provider;
			}
		}
		#endregion

		#region Select Methods
		/// <summary>
		/// The key column is qualified with the table name so it stays unambiguous when the
		/// SYS_BENUTZER joins are present.
		/// </summary>
		public SystemViewSchema LoadByPrimaryKey(Guid primaryKeyValue)
		{
			var map = new PrimaryKeyParameterMapper();
			return this.SelectSystemViewSchemas(
				String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
				null,
				map, new object[] { primaryKeyValue }, (Action<SystemViewSchema>)null).SingleOrDefault();
		}

        public SystemViewSchemas SelectSystemViewSchemas(string where, string orderby, Action<SystemViewSchema> doForAll)
        {
            return SelectSystemViewSchemas(where, orderby, null, null, doForAll);
        }

		/// <summary>
		/// With isQueryControlFields true, the row also carries the creator and modifier user
		/// names.
		/// </summary>
		public SystemViewSchema LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
		{
			var map = new PrimaryKeyParameterMapper();
			return this.SelectSystemViewSchemas(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
				null,
				map, new object[] { primaryKeyValue }, (Action<SystemViewSchema>)null, isQueryControlFields).SingleOrDefault();
		}
        public SystemViewSchemas SelectSystemViewSchemas(string where, string orderby, Action<SystemViewSchema> doForAll, bool isQueryControlFields)
        {
            return SelectSystemViewSchemas(where, orderby, null, null, doForAll, isQueryControlFields);
        }
        public SystemViewSchemas SelectSystemViewSchemas(FilterQueryBuilder fqb, Action<SystemViewSchema> doForAll, bool isQueryControlFields)
        {
            // The value -1 means no TOP clause in the generated query.
            long maxRows = (fqb.MaxRowNumberUnlimited) ? -1 : fqb.MaxRowNumber;
            return SelectSystemViewSchemas(maxRows, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        public SystemViewSchemas SelectSystemViewSchemas(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<SystemViewSchema> doForAll, bool isQueryControlFields)
        {
            return SelectSystemViewSchemas(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public SystemViewSchemas SelectSystemViewSchemas(FilterQueryBuilder fqb, Action<SystemViewSchema> doForAll)
        {
            long maxRows = (fqb.MaxRowNumberUnlimited) ? -1 : fqb.MaxRowNumber;
            return SelectSystemViewSchemas(maxRows, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, false);
        }

        public SystemViewSchemas SelectSystemViewSchemas(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<SystemViewSchema> doForAll)
        {
            return SelectSystemViewSchemas(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }
        /// <summary>
        /// Every other overload ends here; MaxRowNumber -1 means unlimited, and where and orderby
        /// are inserted into the SQL text as given, so values belong in parameterValues.
        /// </summary>
        public SystemViewSchemas SelectSystemViewSchemas(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<SystemViewSchema> doForAll, bool isQueryControlFields)
        {
            // The joined query returns extra ModifierName and CreatorName columns, so it needs the
            // map that reads them.
            IRowMapper<SystemViewSchema> map = isQueryControlFields ? SystemViewSchemaHelper.GetFullMap1() : SystemViewSchemaHelper.GetFullMap();
            var systemviewschemas = new SystemViewSchemas();
            var provider = DataRepository.Provider;
            using (TransactionManager tm = provider.CreateTransaction())
            {

                string whereClause = string.IsNullOrEmpty(where) ? string.Empty
                    : String.Format(" Where {0}", where);
                string orderbyClause = string.IsNullOrEmpty(orderby) ? string.Empty
                    : String.Format(" Order By {0}", orderby);
                // Example: MaxRowNumber 50, where "NAME=@p1" and no order give "Select Top 50 *
                // from dbo.<table> Where NAME=@p1".
                var query = (isQueryControlFields) ?
                    String.Format(
                    @"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}"
                       , (MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber.ToString()
                       , dbTableName, whereClause, orderbyClause)
                    : String.Format(@"Select {0} * from dbo.{1}{2}{3}"
                        , (MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber.ToString()
                        , dbTableName, whereClause, orderbyClause);
                using (DbCommand cmd = tm.Database.GetSqlStringCommand(query))
                {
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;
                    // A mapper requires a non-null parameterValues array; null entries are
                    // replaced with DBNull.Value so they bind as SQL NULL.
                    if (parameterMapper != null)
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    using (NullableDataReader reader = new NullableDataReader(tm.Database.ExecuteReader(cmd)))
                    {
                        while (reader.Read())
                        {
                            // doForAll runs before AcceptChanges, so anything it changes becomes
                            // part of the loaded state instead of a pending edit.
                            SystemViewSchema systemviewschema = map.MapRow(reader);
                            if (doForAll != null) doForAll(systemviewschema);
                            systemviewschema.AcceptChanges();
                            systemviewschemas.Add(systemviewschema);
                        }
                    }
                }
            }

            return systemviewschemas;
        }

        public CoreErrorInfo Save(SystemViewSchema systemViewSchema)
        {
            var systemviewschemas = new List<SystemViewSchema>();
            systemviewschemas.Add(systemViewSchema);
            return Save(systemviewschemas);
        }

        /// <summary>
        /// Returns null on success; any exception rolls back the whole list, so either all schemas
        /// are saved or none.
        /// </summary>
        public CoreErrorInfo Save(IList<SystemViewSchema> systemViewSchemas)
        {
            CoreErrorInfo cei = null;
            using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
            {
                tm.BeginTransaction();
                try
                {
                    Save(tm, systemViewSchemas);
                    tm.Commit();
                }
                catch (Exception e)
                {
                    tm.Rollback();
                    cei = new CoreErrorInfo(e);
                }
            }
            return cei;
        }

        /// <summary>
        /// Joins the caller's transaction; committing or rolling back is left to the caller.
        /// </summary>
        internal void Save(TransactionManager trm, SystemViewSchema systemViewSchema)
        {
            var systemviewschemas = new List<SystemViewSchema>();
            systemviewschemas.Add(systemViewSchema);
            Save(trm, systemviewschemas);
        }

        internal void Save(TransactionManager trm, IList<SystemViewSchema> systemViewSchemas)
        {
            // DataHelper.Save performs the writes; the three callbacks passed here are empty, so
            // no extra work runs around each record.
            DataHelper.Save(trm, systemViewSchemas,
                (tm, p) =>
                {
                },
                (tm, p) =>
                {
                },
                (p) =>
                {
                },
                _CoreStartupInfo
                );
        }
		#endregion

		#region Count Methods

        public int CountSystemViewSchemas(FilterQueryBuilder fqb)
        {
            return CountSystemViewSchemas(fqb.WhereClause, fqb.ParamsMapper, (object[])fqb.ParamsValue);
        }
		public int CountSystemViewSchemas(string where)
		{
			 return  CountSystemViewSchemas(where, null, null);
		}
		/// <summary>
		/// Counts the rows matching the where clause by wrapping the filtered select in a subquery.
		/// </summary>
		public int CountSystemViewSchemas(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			int result = -1;
			var provider = DataRepository.Provider;
			using (TransactionManager tm = provider.CreateTransaction())
			{
                string whereClause = string.IsNullOrEmpty(where) ? string.Empty
                   : String.Format(" Where {0}", where);
				var query = String.Format(
@"select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);
				using (DbCommand cmd = tm.Database.GetSqlStringCommand(query))
				{
					cmd.CommandTimeout = provider.DefaultCommandTimeout;
					// The mapper is used only when values are given, so a where clause with
					// placeholders but null parameterValues reaches the server unbound.
					if (parameterValues != null) parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					result = (Int32)tm.Database.ExecuteScalar(cmd);
				}
			}
			return result;
		}

		#endregion

		#region Variable Declarations
		/// <summary>
		/// Column and table names are resolved once from SystemViewSchema's mapping when the type
		/// is first used.
		/// </summary>
		private static string dbFieldNameSchemaName = DataHelper.GetFieldName(typeof(SystemViewSchema), "Name");
		private static string dbFieldNameSchemaType = DataHelper.GetFieldName(typeof(SystemViewSchema), "Type");
		/// <summary>
		/// Single() requires exactly one key property on SystemViewSchema; zero or several make the
		/// static initialization throw.
		/// </summary>
		private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(SystemViewSchema),
			DataHelper.KeyPropertiesCache(typeof(SystemViewSchema)).Single().Name);
		private static string dbTableName = DataHelper.GetTableName(typeof(SystemViewSchema));
		#endregion
	}

	#endregion

}
