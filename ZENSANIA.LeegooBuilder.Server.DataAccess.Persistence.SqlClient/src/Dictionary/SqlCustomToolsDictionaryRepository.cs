/*
 * Reads, counts and saves CustomToolsDictionaryEntry rows in SQL Server. Every select overload
 * narrows down to the seven-argument SelectCustomToolsDictionary. That method builds the SQL text
 * from the shared table name plus an optional Top, Where and Order By, binds any parameters, maps
 * each row into an entry, runs an optional per-row callback and collects the results. The public
 * Save methods open and commit or roll back their own transaction. The internal ones write inside
 * a transaction the caller supplies, through DataHelper.Save. Counting wraps the filter in a
 * subquery and returns a single scalar.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary
{
	/// <summary>
	/// 数据仓储类
	/// </summary>
	public class SqlCustomToolsDictionaryRepository : ICustomToolsDictionaryRepository, IBaseRepository
	{
        #region Fields
		#region dbTableName, dbFieldNamePrimaryKey
		/// <summary>
		/// Resolved once per type from the entity's metadata and shared by every query. Single()
		/// throws unless exactly one key property exists, and because this is a static initializer
		/// that failure surfaces on the first use of the class.
		/// </summary>
		private static String dbFieldNamePrimaryKey = DataHelper.GetFieldName( typeof( CustomToolsDictionaryEntry ), DataHelper.KeyPropertiesCache( typeof( CustomToolsDictionaryEntry ) ).Single().Name );
		private static String dbTableName = DataHelper.GetTableName( typeof( CustomToolsDictionaryEntry ) );
		#endregion
		#endregion

        /// <summary>
        /// 获取所有记录
        /// </summary>
        public CustomToolsDictionary LoadDictionary()
        {
            // Null where and orderby add no Where or Order By clause, so every row is read without
            // control fields and without a callback.
            return SelectCustomToolsDictionary( (String)null, (String)null, (Action<CustomToolsDictionaryEntry>)null );
        }

        #region CoreStartupInfo
		/// <summary>
		/// 构造函数
		/// </summary>
		public SqlCustomToolsDictionaryRepository()
		{
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="coreStartupInfo">核心启动配置信息服务</param>
		public SqlCustomToolsDictionaryRepository( ICoreStartupInfo coreStartupInfo )
		{
			// Kept only to be handed to DataHelper.Save. The parameterless constructor leaves it
			// null.
			_CoreStartupInfo = coreStartupInfo;
		}
        private ICoreStartupInfo _CoreStartupInfo;
		#endregion
		
	    #region Provider
		/// <summary>
        /// 当前数据仓储数据库驱动
		/// </summary>
		public ILeegooBuilderProvider CurrentProvider
		{
			// The same static provider the query, count and save methods use, so this property and
			// those methods always work against one provider.
			get { return DataRepository.Provider; }
		}
		#endregion
		
        #region CustomToolsDictionaryEntry LoadByPrimaryKey
		/// <summary>
        /// 根据主键获取相关记录
		/// </summary>
        /// <param name="primaryKeyValue">主键</param>
        /// <returns>CustomToolsDictionaryEntry对象</returns>
        public CustomToolsDictionaryEntry LoadByPrimaryKey( global::System.Guid primaryKeyValue )
		{
            // The key column is qualified with the table name and bound to @p1 through
            // PrimaryKeyParameterMapper with one value. SingleOrDefault returns null when no row
            // matches and throws if more than one does.
            return SelectCustomToolsDictionary( String.Format( "{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey ), null, new PrimaryKeyParameterMapper(), new object[] {primaryKeyValue}, null ).SingleOrDefault();
		}
		#endregion
		
		#region CustomToolsDictionary SelectCustomToolsDictionary
        /// <summary>
		/// 根据条件查询相关记录
        /// </summary>
        /// <param name="orderby">排序HQL语句</param>
        /// <param name="where">条件HQL语句</param>
        /// <param name="doForAll">需要对每行记录做的操作</param>
        /// <returns>CustomToolsDictionaryEntry集合</returns>
        public CustomToolsDictionary SelectCustomToolsDictionary( String where, String orderby, Action<CustomToolsDictionaryEntry> doForAll )
		{
			// Passes null mapper and values, which reach the overload that uses -1 (no row limit)
			// and leaves out the control fields.
			return SelectCustomToolsDictionary( where, orderby, null, null, doForAll );
		}
        #endregion

		#region CustomToolsDictionary LoadByPrimaryKey
		/// <summary>
		/// 根据主键获取相关记录
		/// </summary>
		/// <param name="primaryKeyValue">主键</param>
        /// <param name="isQueryControlFields">是否查询控制字段</param>
		/// <returns>CustomToolsDictionaryEntry对象</returns>
        public CustomToolsDictionaryEntry LoadByPrimaryKey( global::System.Guid primaryKeyValue, Boolean isQueryControlFields )
		{
            // Same lookup as the other LoadByPrimaryKey. When isQueryControlFields is true, the
            // qualified key column also keeps the Where unambiguous against the joined user table.
            return SelectCustomToolsDictionary( String.Format( "{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey ), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue}, null, isQueryControlFields ).SingleOrDefault();
		}
		#endregion
		
		#region CustomToolsDictionary SelectCustomToolsDictionary
		/// <summary>
		/// 根据条件查询相关记录
		/// </summary>
		/// <param name="orderby">排序HQL语句</param>
		/// <param name="where">条件HQL语句</param>
		/// <param name="doForAll">需要对每行记录做的操作</param>
        /// <param name="isQueryControlFields">是否查询控制字段</param>
		/// <returns>CustomToolsDictionaryEntry集合</returns>
        public CustomToolsDictionary SelectCustomToolsDictionary( String where, String orderby, Action<CustomToolsDictionaryEntry> doForAll, Boolean isQueryControlFields )
		{
            // With no parameters, this ends in the seven-argument overload with -1, meaning no Top
            // clause.
            return SelectCustomToolsDictionary( where, orderby, null, null, doForAll, isQueryControlFields );
		}
		#endregion
		
		#region CustomToolsDictionary SelectCustomToolsDictionary
		/// <summary>
		/// 根据筛选器构造器、对每行记录需要做的操作、查询控制字段筛选标记，查询并返回筛选后的记录集
		/// </summary>
        /// <param name="fqb">筛选器构造器</param>
		/// <param name="doForAll">需要对每行记录做的操作</param>
        /// <param name="isQueryControlFields">是否查询控制字段</param>
		/// <returns>CustomToolsDictionaryEntry集合</returns>
		public CustomToolsDictionary SelectCustomToolsDictionary( FilterQueryBuilder fqb, Action<CustomToolsDictionaryEntry> doForAll, Boolean isQueryControlFields )
		{
            // -1 is the sentinel for no limit. For example, MaxRowNumberUnlimited false with
            // MaxRowNumber 50 later yields "Select Top 50 ...".
            Int64 maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectCustomToolsDictionary( maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields );
        }
		#endregion

		#region CustomToolsDictionary SelectCustomToolsDictionary
		/// <summary>
		/// 根据条件查询相关记录
		/// </summary>
		/// <param name="orderby">排序HQL语句</param>
		/// <param name="where">条件HQL语句</param>
		/// <param name="parameterMapper">参数Mapper</param>
		/// <param name="parameterValues">参数值</param>
		/// <param name="doForAll">需要对每行记录做的操作</param>
        /// <param name="isQueryControlFields">是否查询控制字段</param>
		/// <returns>CustomToolsDictionaryEntry集合</returns>
        public CustomToolsDictionary SelectCustomToolsDictionary( String where, String orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<CustomToolsDictionaryEntry> doForAll, Boolean isQueryControlFields )
		{
            // Fixes the row limit at -1, so no Top clause is emitted.
            return SelectCustomToolsDictionary( -1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields );
        }
		#endregion
		
        #region CustomToolsDictionary SelectCustomToolsDictionary
        /// <summary>
		/// 根据筛选器构造器、对每行记录需要做的操作，查询并返回筛选后的记录集
        /// </summary>
        /// <param name="fqb">筛选器构造器</param>
        /// <param name="doForAll">需要对每行记录做的操作</param>
        /// <returns>CustomToolsDictionaryEntry集合</returns>
        public CustomToolsDictionary SelectCustomToolsDictionary( FilterQueryBuilder fqb, Action<CustomToolsDictionaryEntry> doForAll )
        {
            Int64 maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            // Builder-based select without control fields. Its Where, OrderBy, mapper and values
            // pass through unchanged.
            return SelectCustomToolsDictionary( maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false );
        }
		#endregion

		#region CustomToolsDictionary SelectCustomToolsDictionary
		/// <summary>
		/// 根据条件查询相关记录
		/// </summary>
		/// <param name="orderby">排序HQL语句</param>
		/// <param name="where">条件HQL语句</param>
		/// <param name="parameterMapper">参数Mapper</param>
		/// <param name="parameterValues">参数值</param>
		/// <param name="doForAll">需要对每行记录做的操作</param>
		/// <returns>CustomToolsDictionaryEntry集合</returns>
        public CustomToolsDictionary SelectCustomToolsDictionary( String where, String orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<CustomToolsDictionaryEntry> doForAll )
		{
			// No row limit and no control fields; this is where the shorter select overloads end
			// up.
			return SelectCustomToolsDictionary( -1, where, orderby, parameterMapper, parameterValues, doForAll, false );
		}
		#endregion

		#region CustomToolsDictionary SelectCustomToolsDictionary
		/// <summary>
        /// 根据条件查询相关记录
		/// </summary>
        /// <param name="orderby">排序HQL语句</param>
		/// <param name="where">条件HQL语句</param>
		/// <param name="parameterMapper">参数Mapper</param>
        /// <param name="parameterValues">参数值</param>
        /// <param name="doForAll">需要对每行记录做的操作</param>
        /// <param name="isQueryControlFields">是否查询控制字段</param>
        /// <param name="MaxRowNumber">最大返回行数</param>
        /// <returns>CustomToolsDictionaryEntry集合</returns>
        public CustomToolsDictionary SelectCustomToolsDictionary( Int64 MaxRowNumber, String where, String orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<CustomToolsDictionaryEntry> doForAll, Boolean isQueryControlFields )
        {
            // The map must match the column set chosen below. GetFullMap1 pairs with the joined
            // query that adds ModifierName and CreatorName, and GetFullMap pairs with the plain
            // "Select *".
            var fullMap = isQueryControlFields ? CustomToolsDictionaryEntryHelper.GetFullMap1() : CustomToolsDictionaryEntryHelper.GetFullMap();
            CustomToolsDictionary returnList = new CustomToolsDictionary();
            LeegooBuilderProvider p = DataRepository.Provider;
            // Only BeginTransaction starts a transaction, and it is never called here. The manager
            // is used for its Database and is disposed when the read ends.
            using ( TransactionManager trm = p.CreateTransaction() )
            {
                // For example, where "A=1" becomes " Where A=1", and a null or empty string adds
                // nothing.
                string whereClause = string.IsNullOrEmpty( where ) ? string.Empty : String.Format( " Where {0}", where );
                string orderByClause = string.IsNullOrEmpty( orderby ) ? string.Empty : String.Format( " Order By {0}", orderby );
                // Without control fields, limit 10 and no filter, this gives "Select Top 10 * from
                // dbo.<table>". With control fields, the user table is left-joined twice (b on
                // CHG_USER, c on REC_USER), so rows whose user ids match nothing are still
                // returned, with null names. Where and orderby text is inserted verbatim.
                string commandText = isQueryControlFields ? String.Format( "Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER\r\n    \t\t   \t\tLeft Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderByClause ) : String.Format( "Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderByClause );
                using ( DbCommand cmd = trm.Database.GetSqlStringCommand( commandText ) )
                {
                    // Every command takes its timeout from the provider instead of the ADO.NET
                    // default.
                    cmd.CommandTimeout = p.DefaultCommandTimeout;
                    if ( parameterMapper != null )
                    {
                        // Null entries become DBNull.Value, which ADO.NET needs to send SQL NULL.
                        // When a mapper is given, parameterValues must not be null, or Select
                        // throws.
                        parameterMapper.AssignParameters( cmd, parameterValues.Select( x => x ?? DBNull.Value ).ToArray() );
                    }
                    using ( NullableDataReader reader = new NullableDataReader( trm.Database.ExecuteReader( cmd ) ) )
                    {
                        while ( reader.Read() )
                        {
                            // The row becomes an entry through the map chosen above. The callback
                            // then runs on that entry before AcceptChanges, and the entry is added
                            // to the list only after both.
                            CustomToolsDictionaryEntry cte = fullMap.MapRow( reader );
                            if ( doForAll != null )
                            {
                                doForAll( cte );
                            }
                            cte.AcceptChanges();
                            returnList.Add( cte );
                        }
                    }
                }
            }
            // Returns an empty collection, not null, when no rows match.
            return returnList;
        }
		#endregion
		
		#region SaveXXX
        /// <summary>
        /// 保存
        /// </summary>
		/// <param name="customToolsDictionaryEntry"></param>
        public CoreErrorInfo Save( CustomToolsDictionaryEntry customToolsDictionaryEntry )
        {
            var customToolsDictionary = new List<CustomToolsDictionaryEntry>();
            customToolsDictionary.Add( customToolsDictionaryEntry );
            // Wraps the single entry in a one-item list so that both public overloads share one
            // transactional path.
            return Save( customToolsDictionary );
        }

        /// <summary>
        /// 保存
        /// </summary>
		/// <param name="customToolsDictionary"></param>
        public CoreErrorInfo Save( IList<CustomToolsDictionaryEntry> customToolsDictionary )
        {
            // Stays null on success, so callers test the result for null to detect failure.
            CoreErrorInfo errors = null;
            using ( TransactionManager tm = DataRepository.Provider.CreateTransaction() )
            {
                // Begin, save and commit run in order. Any exception rolls back everything written
                // in this call and is returned as CoreErrorInfo rather than rethrown.
                tm.BeginTransaction();
                try
                {
					this.Save( tm, customToolsDictionary );
                    tm.Commit();
                }
                catch ( Exception e )
                {
                    tm.Rollback();
                    errors = new CoreErrorInfo ( e );
                }
            }
            return errors;
        }

        /// <summary>
        /// The internal overloads neither begin, commit nor roll back, so several writes can share
        /// the caller's transaction.
        /// </summary>
        internal void Save( TransactionManager trm, CustomToolsDictionaryEntry customToolsDictionaryEntry )
        {
            var customToolsDictionary = new List<CustomToolsDictionaryEntry>();
            customToolsDictionary.Add( customToolsDictionaryEntry );
            this.Save( trm, customToolsDictionary );
        }

        internal void Save( TransactionManager trm, IList<CustomToolsDictionaryEntry> customToolsDictionary )
        {
            // The three hooks are empty lambdas, so DataHelper.Save runs with no extra per-entry
            // steps for this entity. The startup info captured by the constructor is passed
            // through.
            DataHelper.Save( trm, customToolsDictionary, ( tm, p) => { }, ( tm, p ) => { }, ( p ) => { }, _CoreStartupInfo );
        }

        #endregion

        #region ICustomToolsDictionaryRepository Members

        /// <summary>
        /// 根据过滤条件获取记录行数
        /// </summary>
        public Int32 CountCustomToolsDictionary( FilterQueryBuilder fqb )
        {
            // Counts use only the builder's filter and parameters. Its row limit and ordering do
            // not affect the count.
            return CountCustomToolsDictionary( fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue );
        }

        /// <summary>
        /// 根据过滤条件获取记录行数
        /// </summary>
        public Int32 CountCustomToolsDictionary( String where )
        {
            // With no parameters, the where text must be complete SQL on its own.
            return CountCustomToolsDictionary( where, null, null );
        }

        /// <summary>
        /// 根据条件获取记录行数
        /// </summary>
        /// <param name="where">条件HQL语句</param>
        /// <param name="parameterMapper">参数Mapper</param>
        /// <param name="parameterValues">参数值</param>
        /// <returns>记录行数</returns>
        public Int32 CountCustomToolsDictionary( String where, IParameterMapper parameterMapper, object[] parameterValues )
        {
            Int32 result = -1;
            LeegooBuilderProvider p = DataRepository.Provider;
            using ( TransactionManager trm = p.CreateTransaction() )
            {
                string whereClause = string.IsNullOrEmpty( where ) ? string.Empty : String.Format( " Where {0}", where );

                // For example, where "X=@p1" gives "select count(0) from (Select * from
                // dbo.<table> as _main Where X=@p1) as _sq_". The _main alias lets the filter
                // refer to the table by that name.
                string commandText = String.Format( "select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause );
                using ( DbCommand cmd = trm.Database.GetSqlStringCommand( commandText ) )
                {
                    cmd.CommandTimeout = p.DefaultCommandTimeout;
                    if ( parameterValues != null )
                    {
                        // Binds parameters only when values are supplied, converting null entries
                        // to DBNull.Value as the select path does.
                        parameterMapper.AssignParameters( cmd, parameterValues.Select( x => x ?? DBNull.Value ).ToArray() );
                    }
                    // The scalar is unboxed straight to Int32, which matches the int type that
                    // count(0) returns in SQL Server.
                    result = (Int32)trm.Database.ExecuteScalar( cmd );
                }
            }
            return result;
        }
        #endregion
	}
}
