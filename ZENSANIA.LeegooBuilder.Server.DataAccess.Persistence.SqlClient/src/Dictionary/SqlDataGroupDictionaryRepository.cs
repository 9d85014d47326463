using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary
{
	public class SqlDataGroupDictionaryRepository : IDataGroupDictionaryRepository
	{
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionaryEntry NewDictionaryEntry( Guid dataGroupID)
		{
			ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionaryEntry ret = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionaryEntry();

			// The new primary key is obtained from the core utilities repository rather than
			// generated locally.
			ret.DatagroupDictionaryID = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Repository<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ICoreUtilsRepository>().GetNewGuid();
			ret.DataGroupID = dataGroupID;
			#region control fields...
			// Record control fields come from the startup info. An instance built with the
			// parameterless constructor has _CoreStartupInfo null and assigns none here.
			if ( _CoreStartupInfo != null )
				_CoreStartupInfo.AssignRecControlFields( ret );
			#endregion
			return ret;
		}

		public SqlDataGroupDictionaryRepository()
		{}

		public SqlDataGroupDictionaryRepository( ICoreStartupInfo coreStartupInfo )
		{
			_CoreStartupInfo = coreStartupInfo;
		}

		private ICoreStartupInfo _CoreStartupInfo = null;

		public ILeegooBuilderProvider CurrentProvider
		{
			get{ return DataRepository.Provider; }
		}

		/// <summary>
		/// Loads a record from the datagroupdictionary
		/// </summary>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionaryEntry LoadByPrimaryKey( Guid primaryKeyValue )
		{
			// SingleOrDefault returns null when no row matches and throws if more than one row
			// does.
			return this.SelectDataGroupDictionary( String.Format( "{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new Object[]{ primaryKeyValue }, null ).SingleOrDefault();
		}
	
	
		/// <summary>
		/// Sql запрос к datagroupdictionary
		/// </summary>
		/// <param name="where">Условие</param>
		/// <param name="orderby">Сортировка</param>
		/// <param name="doForAll">Делегат</param>
		/// <returns></returns>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionary SelectDataGroupDictionary(string where, string orderby, Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionaryEntry> doForAll )
		{
			return this.SelectDataGroupDictionary( where, orderby, null, null, doForAll );
		}

		/// <summary>
		/// Вытаскивает запись из таблицы datagroupdictionary по первичному ключу...
		/// </summary>
		/// <param name="primaryKeyValue">Значения первичного ключа</param>
		/// <param name="isQueryControlFields">Флаг, который показывает, запрашивать ли поля управления записями или нет?</param>
		/// <returns></returns>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionaryEntry LoadByPrimaryKey( Guid primaryKeyValue, bool isQueryControlFields )
		{
			// Same lookup as above, but the control-field flag decides whether the creator and
			// modifier names are joined in.
			return this.SelectDataGroupDictionary( String.Format( "{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new Object[]{ primaryKeyValue }, null, isQueryControlFields  ).SingleOrDefault();
		}

		/// <summary>
		/// Sql запрос к datagroupdictionary выставляя флаги 
		/// </summary>
		/// <param name="where">Условие</param>
		/// <param name="orderby">Сортировка</param>
		/// <param name="doForAll">Делегат</param>
		/// <param name="isQueryControlFields">Флаг, который показывает, запрашивать ли поля управления записями или нет?</param>
		/// <returns></returns>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionary SelectDataGroupDictionary( string where, string orderby, Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionaryEntry> doForAll, bool isQueryControlFields )
		{
			return this.SelectDataGroupDictionary( where, orderby, null, null, doForAll, isQueryControlFields );
		}

		/// <summary>
		/// Sql запрос к datagroupdictionary выставляя флаги 
		/// </summary>
		/// <param name="fqb">Построитель запроса</param>
		/// <param name="doForAll">Делегат</param>
		/// <param name="isQueryControlFields">Флаг, который показывает, запрашивать ли поля управления записями или нет?</param>
		/// <returns></returns>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionary SelectDataGroupDictionary( FilterQueryBuilder fqb, Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionaryEntry> doForAll, bool isQueryControlFields )
		{
			// An unlimited builder is turned into -1, which the core overload reads as "emit no
			// Top clause". A limit of 50 gives "Select Top 50 * from dbo.<table>".
			long MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1: fqb.MaxRowNumber;
			return this.SelectDataGroupDictionary( MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields );
		}

		/// <summary>
		/// Sql запрос к datagroupdictionary
		/// </summary>
		/// <param name="where">Условие</param>
		/// <param name="orderby">Сортировка</param>
		/// <param name="parameterMapper">Метод выставляющий параметры</param>
		/// <param name="parameterValues">Параметры запроса</param>
		/// <param name="doForAll">Делегат</param>
		/// <param name="isQueryControlFields">Флаг, который показывает, запрашивать ли поля управления записями или нет?</param>
		/// <returns>Объект - DataGroupDictionary</returns>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionary SelectDataGroupDictionary( string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionaryEntry> doForAll, bool isQueryControlFields )
		{
			// -1 means no row limit.
			return SelectDataGroupDictionary( -1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields );
		}

		/// <summary>
		/// Sql запрос к datagroupdictionary у построителя запроса запрашиваем все необходимые параметры 
		/// </summary>
		/// <param name="fqb">Построитель запроса</param>
		/// <param name="doForAll">Делегат</param>
		/// <returns>Объект - DataGroupDictionary</returns>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionary SelectDataGroupDictionary( FilterQueryBuilder fqb, Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionaryEntry> doForAll )
		{
			long MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1: fqb.MaxRowNumber;
			// Control fields are not queried in this overload.
			return this.SelectDataGroupDictionary( MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false );
		}

		/// <summary>
		/// Sql запрос к datagroupdictionary выставляя флаг флаг, который показывает, запрашивать ли поля управления записями или нет
		/// </summary>
		/// <param name="where">Условие</param>
		/// <param name="orderby">Сортировка</param>
		/// <param name="parameterMapper">Метод выставляющий параметры</param>
		/// <param name="parameterValues">Параметры запроса</param>
		/// <param name="doForAll">Делегат</param>
		/// <returns>Объект - DataGroupDictionary</returns>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionary SelectDataGroupDictionary(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionaryEntry> doForAll )
		{
			// -1 means no row limit, and control fields are not queried.
			return this.SelectDataGroupDictionary( -1, where, orderby, parameterMapper, parameterValues, doForAll, false );
		}

		/// <summary>
		/// Sql запрос к datagroupdictionary
		/// </summary>
		/// <param name="MaxRowNumber">Кол-во извлекаемых строк</param>
		/// <param name="where">Условие</param>
		/// <param name="orderby">Сортировка</param>
		/// <param name="parameterMapper">Метод выставляющий параметры</param>
		/// <param name="parameterValues">Параметры запроса</param>
		/// <param name="doForAll">Делегат</param>
		/// <param name="isQueryControlFields">Флаг, который показывает, запрашивать ли поля управления записями или нет?</param>
		/// <returns>Объект - DataGroupDictionary</returns>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionary SelectDataGroupDictionary( long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionaryEntry> doForAll, bool isQueryControlFields )
		{
			// The row mapper must match the column set built below. GetFullMap1 is used only when
			// the query also selects ModifierName and CreatorName.
			IRowMapper<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionaryEntry> ABRowMapper = isQueryControlFields ? DataGroupDictionaryEntryHelper.GetFullMap1( ) : DataGroupDictionaryEntryHelper.GetFullMap();

			ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionary ret = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionary();

			LeegooBuilderProvider provider = DataRepository.Provider;
			// The transaction manager only supplies the database and connection for reading. No
			// transaction is begun here.
			using ( TransactionManager tm = provider.CreateTransaction() )
			{
				#region Собираем запрос...
				// Отъедаем кусок WhereClause запроса.
				string whereclause = string.IsNullOrEmpty( where ) ? string.Empty : string.Format( " Where {0}", where );
				// Отъедаем кусок сортировки.
				string orderclause = string.IsNullOrEmpty( orderby ) ? string.Empty : string.Format( " Order By {0}", orderby );
				// With control fields, the table's own columns are qualified with the table name
				// and two left outer joins add ModifierName and CreatorName from SYS_BENUTZER.
				// Rows whose CHG_USER or REC_USER has no matching user are still returned, with a
				// null name.
				string sql = isQueryControlFields ? String.Format(
					@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		    		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", MaxRowNumber == -1  ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereclause, orderclause ) : 
					String.Format( "Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString() , dbTableName, whereclause, orderclause );
				#endregion
				using ( DbCommand dbCommand = tm.Database.GetSqlStringCommand( sql ) )
				{
					// The provider's default timeout applies to every select.
					dbCommand.CommandTimeout = provider.DefaultCommandTimeout;

					// Устанавливаем параметры.
					if ( parameterMapper != null )
						parameterMapper.AssignParameters( dbCommand, parameterValues.Select( x=>
							x == null ? DBNull.Value : x ).ToArray() );

					using (NullableDataReader nulReader = new NullableDataReader(tm.Database.ExecuteReader( dbCommand )))
					{
						while ( nulReader.Read( ) )
						{
							ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionaryEntry abentry = ABRowMapper.MapRow( nulReader );
							if ( doForAll != null )
								doForAll( abentry );
							// AcceptChanges runs after doForAll, so any edits the delegate makes
							// count as the loaded state. Each entry in the result therefore has no
							// pending changes, and a later Save sees only edits made after
							// loading.
							abentry.AcceptChanges();
							ret.Add( abentry );
						}
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Saves a record to the datagroupdictionary
		/// </summary>
		/// <param name="dataGroupDictionaryEntry">datagroupdictionary instance</param>
		/// <returns></returns>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo Save( ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionaryEntry dataGroupDictionaryEntry )
		{
			List<DataGroupDictionaryEntry> lstdatagroupdictionary = new List<DataGroupDictionaryEntry>();
			lstdatagroupdictionary.Add( dataGroupDictionaryEntry );
			return this.Save( lstdatagroupdictionary );
		}

		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo Save( IList<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionaryEntry> dataGroupDictionary )
		{
			ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo errorInfo = null;
			using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
			{
				// Every entry in the list is written in one transaction. Any exception rolls back
				// all of them.
				tm.BeginTransaction();
				try
				{
					this.Save(tm, dataGroupDictionary);
					tm.Commit();
				}
				catch (Exception ex)
				{
					tm.Rollback();
					// Failures are returned rather than thrown. A null result means the commit
					// succeeded.
					errorInfo = new CoreErrorInfo(ex);
				}
			}
			return errorInfo;
		}

		/// <summary>
		/// Internal overloads let other repositories include these entries in a transaction they
		/// already control.
		/// </summary>
		internal void Save(TransactionManager trm, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionaryEntry dataGroupDictionaryEntry )
		{
			List<DataGroupDictionaryEntry> lstdatagroupdictionary = new List<DataGroupDictionaryEntry>();
			lstdatagroupdictionary.Add( dataGroupDictionaryEntry );
			this.Save( trm, lstdatagroupdictionary );
		}

		internal void Save(TransactionManager trm, IList<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionaryEntry> dataGroupDictionary ) 
		{
			// The three callbacks passed to DataHelper.Save do nothing for this table. The
			// caller's transaction is used as is and is neither committed nor rolled back here.
			DataHelper.Save<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionaryEntry>(
				trm, dataGroupDictionary, ( tm, p ) => {}, ( tm, p ) => {}, p => {}, _CoreStartupInfo );
		}

		/// <summary>
		/// Counts the number of rows in datagroupdictionary using provided fqb
		/// </summary>
		/// <param name="fqb">FilterQueryBuilder instance</param>
		/// <returns></returns>
		public int CountDataGroupDictionary( FilterQueryBuilder fqb )
		{
			return CountDataGroupDictionary( fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue );
		}

		/// <summary>
		/// Counts the number of rows in datagroupdictionary using provided where clause
		/// </summary>
		/// <param name="where">Где</param>
		/// <returns></returns>
		public int CountDataGroupDictionary( string where )
		{
			return CountDataGroupDictionary( where, null, null );
		}

		/// <summary>
		/// Counts the number of rows in datagroupdictionary using provided where clause
		/// </summary>
		/// <param name="where">Где</param>
		/// <param name="parameterMapper">Параметры</param>
		/// <param name="parameterValues">Значения параметров</param>
		/// <returns></returns>
		public int CountDataGroupDictionary( string where, IParameterMapper parameterMapper, object[] parameterValues )
		{
			// -1 is only the initial value. A successful query always overwrites it.
			int ret = - 1;
			LeegooBuilderProvider provider = DataRepository.Provider;
			using ( TransactionManager tm = provider.CreateTransaction( ) )
			{
				// Отъедаем кусок WhereClause запроса.
				string whereclause = string.IsNullOrEmpty( where ) ? string.Empty : string.Format( " Where {0}", where );
				// The filter is applied inside a subquery where the table is aliased _main, so a
				// where clause may refer to _main. count(0) counts the rows of that subquery.
				string sql = string.Format( "select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereclause );

				using ( DbCommand dbCommand = tm.Database.GetSqlStringCommand( sql ) )
				{
					dbCommand.CommandTimeout = provider.DefaultCommandTimeout;

					// Устанавливаем параметры.
					if ( parameterValues != null )
						parameterMapper.AssignParameters( dbCommand, parameterValues.Select( x => x == null ? DBNull.Value : x ).ToArray( ) );

					// The cast assumes count returns a SQL int, which arrives boxed as Int32. If
					// the command fails, ret keeps -1 only until the exception leaves the method.
					ret = ( int ) tm.Database.ExecuteScalar( dbCommand );
				}
			}
			return ret;
		}

		/// <summary>
		/// Single() requires the entry type to have exactly one key property. Otherwise the static
		/// initialisation throws on first use of the class.
		/// </summary>
		private static readonly string dbFieldNamePrimaryKey = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetFieldName( typeof( ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionaryEntry ), ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.KeyPropertiesCache(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionaryEntry)).Single().Name );
		private static readonly string dbTableName = DataHelper.GetTableName( typeof( ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionaryEntry ) );
	}
}
