/*
 * Reads and writes user login records through a SQL Server provider, and maps SysCodeItem rows to
 * entities. Every SelectUserLogins and LoadByPrimaryKey overload ends in the seven-argument
 * SelectUserLogins. That method builds a Select with optional Top, Where and Order By clauses,
 * binds parameters, and maps each row into a UserLogins collection. The Save overloads end in the
 * internal Save, which hands the list to DataHelper.Save inside a transaction manager, either one
 * it opens and commits itself or one the caller supplies. CountUserLogins wraps the same kind of
 * filter in a count subquery.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using System.Linq;
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Global
{
	/// <summary>
	/// 用户登陆日志表。
	/// </summary>
    public class SqlUserLoginsRepository : IUserLoginsRepository
	{
		/// <summary>
		/// Set only by the second constructor and passed on to DataHelper.Save; it stays null when
		/// the parameterless constructor is used.
		/// </summary>
		private ICoreStartupInfo _CoreStartupInfo;

		public SqlUserLoginsRepository()
		{
		}

        public SqlUserLoginsRepository(ICoreStartupInfo coreStartupInfo)
		{
			_CoreStartupInfo = coreStartupInfo;

		}

        /// <summary>
        /// 当前使用的提供器。
        /// </summary>
        public ILeegooBuilderProvider CurrentProvider
        {
            get
            {
                // Returns the shared static provider; the query, count and save methods below read
                // DataRepository.Provider directly rather than through this property.
                return ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider;
            }
        }
		#region Load form entities.

        /// <summary>
        /// Computed once when the type is first used: Single() requires UserLogin to have exactly
        /// one key property, otherwise the static initialization throws and the class cannot be
        /// used.
        /// </summary>
        static private string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(UserLogin), DataHelper.KeyPropertiesCache(typeof(UserLogin)).Single().Name);
        static private string dbTableName = DataHelper.GetTableName(typeof(UserLogin));

        public UserLogin LoadByPrimaryKey(global::System.Guid primaryKeyValue)
        {
            // Builds a filter of the form T.K=@p1, where T and K are the resolved table and key
            // column, and gives the mapper the one-element value array for @p1. SingleOrDefault
            // yields null when no row matches and throws if more than one does.
            return SelectUserLogins(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
                  null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
        }


		/// <summary>
		/// 查询过滤记录。
		/// </summary>
		public UserLogins SelectUserLogins(string where, string orderby, Action<UserLogin> doForAll)
		{
			// Unparameterized form: a null mapper and null values mean no parameters are bound,
			// and the call path applies no row limit.
			return SelectUserLogins(where, orderby, null, null, doForAll);
		}
		public UserLogin LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields)
        {
            // Same as the overload above, except that the flag can select the query that joins in
            // the creator and modifier names.
            return SelectUserLogins(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
                null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }
        public UserLogins SelectUserLogins(string where, string orderby, Action<UserLogin> doForAll, bool isQueryControlFields)
        {
            return SelectUserLogins(where, orderby, null, null, doForAll, isQueryControlFields);
        }
        public UserLogins SelectUserLogins(FilterQueryBuilder fqb, Action<UserLogin> doForAll, bool isQueryControlFields)
        {
            // MaxRowNumberUnlimited becomes -1, which the core overload treats as no Top clause;
            // otherwise a MaxRowNumber of 100 becomes Select Top 100.
            long maxr = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectUserLogins(maxr, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue,doForAll, isQueryControlFields);
        }

        public UserLogins SelectUserLogins(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<UserLogin> doForAll, bool isQueryControlFields)
        {
            return SelectUserLogins(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public UserLogins SelectUserLogins(FilterQueryBuilder fqb, Action<UserLogin> doForAll)
        {
            long maxr = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            // Same as the flagged overload with isQueryControlFields false, so only the table's
            // own columns are selected.
            return SelectUserLogins(maxr, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        public UserLogins SelectUserLogins(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<UserLogin> doForAll)
        {
            // -1 means no row limit, and false selects plain table columns without joins.
            return SelectUserLogins(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }
        /// <summary>
        /// 查询过滤记录。
        /// </summary>
        /// <param name="MaxRowNumber">记录数量。</param>
        /// <param name="where">过滤字符串。</param>
        public UserLogins SelectUserLogins(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<UserLogin> doForAll, bool isQueryControlFields)
        {
            // The flag picks both this row map and the SQL shape below, so the two must change
            // together; the true branch also returns ModifierName and CreatorName columns.
            IRowMapper<UserLogin> rowMap = isQueryControlFields ? UserLoginHelper.GetFullMap1() : UserLoginHelper.GetFullMap();
            UserLogins collection = new UserLogins();
            LeegooBuilderProvider currentProvider = DataRepository.Provider;
            // Only the manager's Database is used to run the command, and no transaction is begun
            // for this read.
            using (TransactionManager trm = currentProvider.CreateTransaction())
            {
                // A null or empty where or orderby leaves that clause out entirely; otherwise the
                // text is inserted verbatim, so callers must supply valid SQL and matching
                // parameter placeholders.
                string whereString = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                string orderString = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
                
                // Example: MaxRowNumber 50, where A=@p1, orderby null and control fields off gives
                // Select Top 50 * from dbo.T Where A=@p1. With control fields on, SYS_BENUTZER is
                // left-joined twice, as b on CHG_USER and as c on REC_USER, so rows without a
                // matching user still come back, with null names.
                string sql = isQueryControlFields ? string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereString, orderString)
					: string.Format("Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereString, orderString);
                using (DbCommand sqlComamnd = trm.Database.GetSqlStringCommand(sql))
                {
                    // The timeout comes from the provider rather than from the command's default.
                    sqlComamnd.CommandTimeout = currentProvider.DefaultCommandTimeout;
                    if (parameterMapper != null)
                    {
                         // Null entries become DBNull.Value so that they are sent as SQL NULL.
                         parameterMapper.AssignParameters(sqlComamnd,
                            parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }
                    using (NullableDataReader nullableReader = new NullableDataReader(trm.Database.ExecuteReader(sqlComamnd)))
                    {
                        while (nullableReader.Read())
                        {
                            UserLogin result = rowMap.MapRow(nullableReader);
                            if (doForAll != null)
                            {
                                // The callback runs on each mapped entity before AcceptChanges, so
                                // any edits it makes are already present when AcceptChanges is
                                // called.
                                doForAll(result);
                            }
                            result.AcceptChanges();
                            collection.Add(result);
                        }
                    }
                }
            }
            // When no rows match, the result is an empty collection, not null.
            return collection;
        }
		#endregion.

		#region Save changes.

		/// <summary>
		/// Wraps the single entity in a list so that the batch path handles it.
		/// </summary>
		public CoreErrorInfo Save(UserLogin userLogin)
		{
			List<UserLogin> userLogins = new List<UserLogin>();
			userLogins.Add(userLogin);
			return Save(userLogins);
		}

        public CoreErrorInfo Save(IList<UserLogin> userLogins)
		{
            // Returns null on success. An exception from the save or the commit is caught, the
            // transaction is rolled back, and the exception is returned wrapped in CoreErrorInfo
            // instead of being rethrown.
            CoreErrorInfo error = null;
            using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
            {
                trm.BeginTransaction();
                try
                {
                    Save(trm, userLogins);
                    trm.Commit();
                }
                catch (Exception ex)
                {
                    trm.Rollback();
                    error = new CoreErrorInfo(ex);
                }
            }
            return error;
		}

        /// <summary>
        /// The internal overloads run inside the caller's transaction and neither commit nor roll
        /// back, so the caller owns the outcome and any exception propagates to it.
        /// </summary>
        internal void Save(TransactionManager trm, UserLogin userLogin)
        {
            List<UserLogin> userLogins = new List<UserLogin>();
            userLogins.Add(userLogin);
            Save(trm, userLogins);
        }
        internal void Save(TransactionManager trm, IList<UserLogin> userLogins)
        {
            // Persists the list through DataHelper.Save, passing three empty callbacks and the
            // startup info.
            DataHelper.Save(trm, userLogins,
                (tm, p) =>
                {
                },
                (tm, p) =>
                {
                },
                (p) =>
                {
                }, _CoreStartupInfo);
        }

		#endregion.

        #region Extends.

        #region RecordCount.

        public int CountUserLogins(FilterQueryBuilder fqb)
        {
            // Uses the builder's filter and parameters only; its row limit and ordering play no
            // part in a count.
            return CountUserLogins(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }
		public int CountUserLogins(string where)
        {
            return CountUserLogins(where, null, null);
        }
        public int CountUserLogins(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            int count = -1;
            LeegooBuilderProvider currentProvider = DataRepository.Provider;
            using (TransactionManager trm = currentProvider.CreateTransaction())
            {
                string whereString = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                // Example: where A=1 gives select count(0) from (Select * from dbo.T as _main
                // Where A=1) as _sq_; a null or empty where counts every row.
                string sql = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereString);
                using (DbCommand sqlComamnd = trm.Database.GetSqlStringCommand(sql))
                {
                    sqlComamnd.CommandTimeout = currentProvider.DefaultCommandTimeout;
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(sqlComamnd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }
                    // count(0) comes back as a boxed int, which the cast unboxes; -1 is only the
                    // initial value and is replaced whenever the query succeeds.
                    count = (int) (trm.Database.ExecuteScalar(sqlComamnd));
                }
            }
            return count;
        }
		#endregion.

        #endregion.
    }



	/// <summary>
	/// 表 SYS_CODEITEM 字段和类型相关帮助类。
	/// </summary>
	public static class SysCodeItemHelper
	{

		/// <summary>
		/// 映射上下文。
		/// </summary>
		public static ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.IFieldMapBuilderContext<SysCodeItem> GetMapContext()
		{
			// Each Map pairs an entity field with a column name. SYS_CODES_ID is mapped as a
			// non-nullable Guid, while every other column has a nullable type. The returned
			// context can be extended before Build, as GetFullMap1 does.
			return ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.FieldMapBuilder<SysCodeItem>.MapNoFields()
				.Map<global::System.Guid>( b => b._SystemTableID).ToColumn("SYS_CODES_ID")				
				.Map<global::System.String>( b => b._DataGroup).ToColumn("DATAGRP")				
				.Map<global::System.String>( b => b._Language).ToColumn("SPRACHE")				
				.Map<global::System.Int32?>( b => b._Code).ToColumn("LFD")				
				.Map<global::System.Int32?>( b => b._SequentialNumber).ToColumn("POSI")				
				.Map<global::System.String>( b => b._ShortText).ToColumn("DEVS")				
				.Map<global::System.String>( b => b._Text).ToColumn("DEVAL")				
				.Map<global::System.DateTime?>( b => b._CreateDate).ToColumn("REC_DATE")				
				.Map<global::System.DateTime?>( b => b._ModifyDate).ToColumn("CHG_DATE")				
				.Map<global::System.Guid?>( b => b._Creator).ToColumn("REC_USER")				
				.Map<global::System.Guid?>( b => b._Modifier).ToColumn("CHG_USER")				
				.Map<global::System.Guid?>( b => b._DataGroupID).ToColumn("SYS_DATAGROUP_ID");
		}


		/// <summary>
		/// 返回表中所以字段。
		/// </summary>
		public static IRowMapper<SysCodeItem> GetFullMap()
		{
			return GetMapContext().Build();
		}


		/// <summary>
		/// 返回表中所有字段和相关属性。
		/// </summary>
		public static IRowMapper<SysCodeItem> GetFullMap1()
		{
			// Adds the CreatorName and ModifierName alias columns, which a query that left-joins
			// the user table returns, as SelectUserLogins does with control fields on.
			return GetMapContext()
				.Map<String>(b => b._CreatorName).ToColumn("CreatorName")
				.Map<String>(b => b._ModifierName).ToColumn("ModifierName")
				.Build();
		}


		/// <summary>
		/// 完整映射，并映射相关参数列。
		/// </summary>
		public static void FullMap1(this SysCodeItem entity, INullableReader reader)
		{
			// Fills the table fields first and then the two name columns, so the reader is
			// expected to expose CreatorName and ModifierName as well.
			entity.FullMap(reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}


		/// <summary>
		/// 完整映射字段和相关参数列。
		/// </summary>
		public static void FullMap1(this SysCodeItem entity, global::System.Data.DataRow dataRow)
		{
			// Wraps the DataRow in NullableDataRowReader so that DataRow input shares the
			// reader-based mapping.
			entity.FullMap1(new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataRowReader(dataRow));
		}


		/// <summary>
		/// 完整映射，只映射表中字段。
		/// </summary>
		public static void FullMap(this SysCodeItem entity, global::System.Data.DataRow dataRow)
		{
			entity.FullMap(new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataRowReader(dataRow));
		}


		/// <summary>
		/// 完整映射，只映射表中字段。
		/// </summary>
		public static void FullMap(this SysCodeItem entity, INullableReader reader)
		{                     
			// SYS_CODES_ID is the one column read with GetGuid, matching its non-nullable mapping
			// above; the other columns go through nullable getters.
			entity._SystemTableID = reader.GetGuid("SYS_CODES_ID");				
			entity._DataGroup = reader.GetNullableString("DATAGRP");				
			entity._Language = reader.GetNullableString("SPRACHE");				
			entity._Code = reader.GetNullableInt32("LFD");				
			entity._SequentialNumber = reader.GetNullableInt32("POSI");				
			entity._ShortText = reader.GetNullableString("DEVS");				
			entity._Text = reader.GetNullableString("DEVAL");				
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");				
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");				
			entity._Creator = reader.GetNullableGuid("REC_USER");				
			entity._Modifier = reader.GetNullableGuid("CHG_USER");				
			entity._DataGroupID = reader.GetNullableGuid("SYS_DATAGROUP_ID");				
		}
	}
}
