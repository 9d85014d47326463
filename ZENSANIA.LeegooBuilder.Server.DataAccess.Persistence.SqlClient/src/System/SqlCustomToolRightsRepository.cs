using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using ZENSANIA.LeegooBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;


using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;



namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
	/// <summary>
	/// Standard implementation of <see cref="ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.ICustomToolRightsRepository"/> based on Ms SqlServer
	/// </summary>
	public class SqlCustomToolRightsRepository : ICustomToolRightsRepository
	{
		private ICoreStartupInfo _CoreStartupInfo;

		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRights LoadRights()
		{
			// Passing null for where and orderby loads every row, unsorted and without a row
			// limit.
			return SelectCustomToolRights(null, null, null);
		}

		/// <summary>
		/// CSLA Standard constructor
		/// </summary>
		public SqlCustomToolRightsRepository()
		{
		}

		/// <summary>
		/// Constructor for NewLeegooBuilder Repository ohne CacheSupport
		/// </summary>
		/// <remarks>
		/// CacheSupport wird bei diesen Objekten, welche für spezielle Calls 
		/// gedacht sind, nicht unterstützt.
		/// </remarks>
		/// <param name="coreStartupInfo"></param>
        public SqlCustomToolRightsRepository(ICoreStartupInfo coreStartupInfo)
		{
			// This is the only place _CoreStartupInfo is set; after the parameterless constructor
			// it stays null when it is handed to DataHelper.Save.
			_CoreStartupInfo = coreStartupInfo;
		}

		public ILeegooBuilderProvider CurrentProvider
		{
			get
			{
				return DataRepository.Provider;
			}
		}
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRight LoadByPrimaryKey(Guid primaryKeyValue)
		{
			return
			  SelectCustomToolRights(
				 string.Format("{0}.{1}=@p1", dbTableName
				 , dbFieldNamePrimaryKey),
				  null, new PrimaryKeyParameterMapper()
				 , new object[] {primaryKeyValue}
				 , null).SingleOrDefault();
		}
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRights SelectCustomToolRights(string where, string orderby, Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRight> doForAll)
		{
			return SelectCustomToolRights(where, orderby,
								 null //no parameterMapper
								 , null //no params
								 , doForAll
								 );
		}


		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRight LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
		{
			return
			  SelectCustomToolRights(
				 string.Format("{0}.{1}=@p1", dbTableName
				 , dbFieldNamePrimaryKey),
				  null, new PrimaryKeyParameterMapper()
				 , new object[] {primaryKeyValue}
				 , null, isQueryControlFields).SingleOrDefault();
		}

		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRights SelectCustomToolRights(string where, string orderby,
													   Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRight> doForAll,
													   bool isQueryControlFields)
		{
			return SelectCustomToolRights(where, orderby
								 , null //no parameterMapper
								 , null //no params
								 , doForAll
								 , isQueryControlFields
								 );
		}
		/// <summary>
		/// Liefert die SelectCustomToolRights() zurück alle Objekte zurück.
		/// </summary>
		/// <param name="fqb"></param>
		/// <returns></returns>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRights SelectCustomToolRights(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.FilterQueryBuilder fqb, Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRight> doForAll,
	   bool isQueryControlFields)
		{
			// An unlimited builder is turned into -1, which the full overload reads as having no
			// TOP clause.
			var intMaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectCustomToolRights(intMaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue.ToArray(), doForAll, isQueryControlFields);

		}
		/// <summary>
		/// Liefert die Parameter orientierte SelectCustomToolRights() zurück alle Objekte zurück.
		/// </summary>
		/// <param name="where"></param>
		/// <param name="orderby"></param>
		/// <param name="parameterMapper"></param>
		/// <param name="parameterValues"></param>
		/// <param name="doForAll"></param>
		/// <param name="isQueryControlFields"></param>
		/// <returns></returns>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRights SelectCustomToolRights(string where, string orderby,
													   IParameterMapper parameterMapper, object[] parameterValues,
													   Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRight> doForAll,
													   bool isQueryControlFields)
		{
			return SelectCustomToolRights(-1, where, orderby, parameterMapper, parameterValues, doForAll,
				 isQueryControlFields);

		}
		/// <summary>
		/// Liefert die SelectCustomToolRights() zurück alle Objekte zurück.
		/// </summary>
		/// <param name="fqb"></param>
		/// <returns></returns>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRights SelectCustomToolRights(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.FilterQueryBuilder fqb, Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRight> doForAll)
		{
			var intMaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			// This overload always loads without control fields.
			return SelectCustomToolRights(intMaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue.ToArray(), doForAll, false);

		}
		/// <summary>
		/// Liefert die Parameter orientierte SelectCustomToolRights() zurück alle Objekte zurück.
		/// </summary>
		/// <param name="where"></param>
		/// <param name="orderby"></param>
		/// <param name="parameterMapper"></param>
		/// <param name="parameterValues"></param>
		/// <param name="doForAll"></param>
		/// <returns></returns>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRights SelectCustomToolRights(string where, string orderby,
													   IParameterMapper parameterMapper, object[] parameterValues,
													   Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRight> doForAll)
		{
			return SelectCustomToolRights(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}

		/// <summary>
		/// Führt ein SQL-Kommado auf der Datenbank aus und liefert die entsprechenden CustomToolRights-Objekte
		/// </summary>
		/// <remarks>
		/// Großzügiger Umgang mit <paramref name="doForAll"/> macht das Debugging äußerst
		/// kompliziert. Aus diesem Grund wird das <see cref="CustomToolRight"/> vor dem
		/// Einstellen ins Resultset akzeptiert (<see cref="ObjectChangeTrackerExtensions.AcceptChanges{T}"/>),
		/// damit im Falle einer Exception die Objekte nur wenig verändert sind.
		/// </remarks>
		/// <param name="maximumRows"></param>
		/// <param name="where"></param>
		/// <param name="orderby"></param>
		/// <param name="parameterMapper"></param>
		/// <param name="parameterValues"></param>
		/// <param name="doForAll">optionale <see cref="Action{T}"/> für die einzelnen <see cref="CustomToolRight"/>-Objekte</param>
		/// <param name="isQueryControlFields"></param>
		/// <returns></returns>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRights SelectCustomToolRights(long MaxRowNumber, string where, string orderby,
													   IParameterMapper parameterMapper, object[] parameterValues,
													   Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRight> doForAll,
													   bool isQueryControlFields)
		{

			IRowMapper<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRight> map;
			// The control-field map must match the extra ModifierName and CreatorName columns in
			// the query below, so the map and the query have to be chosen by the same flag.
			if (isQueryControlFields)
				map = CustomToolRightHelper.GetFullMap1();
			else
				map = CustomToolRightHelper.GetFullMap();


			var collection = new CustomToolRights();
			var provider = DataRepository.Provider;
			using (var trm = provider.CreateTransaction())
			{
				// The where and orderby texts are inserted into the SQL as given; only values
				// passed through parameterValues go to the database as parameters.
				string whereCondStatement = string.IsNullOrEmpty(where) ? string.Empty :
													string.Format(" Where {0}", where);

				string queryCommand;
				string orderByStatement = string.IsNullOrEmpty(orderby) ? string.Empty :
													string.Format(" Order By {0}", orderby);



				if (isQueryControlFields)
				{
					// The control-field query left-joins SYS_BENUTZER twice, on CHG_USER and
					// REC_USER, so rows with no matching user still load and ModifierName or
					// CreatorName is NULL.
					queryCommand = string.Format(
			@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
					   MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(),
					   dbTableName, whereCondStatement, orderByStatement);

				}
				else
				{
					queryCommand = string.Format(
					 @"Select {0} * from dbo.{1}{2}{3}",
					   MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(),
					   dbTableName, whereCondStatement, orderByStatement);
				}

				using (var cmd = trm.Database.GetSqlStringCommand(queryCommand))
				{
					cmd.CommandTimeout = provider.DefaultCommandTimeout;
					// Parameters are assigned only when a mapper is given; each null value becomes
					// DBNull.Value so it is sent as SQL NULL.
					if (parameterMapper != null)
						parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());

					using (var reader = new NullableDataReader(trm.Database.ExecuteReader(cmd)))
					{
						while (reader.Read())
						{
							var item = map.MapRow(reader);
							if (doForAll != null)
								doForAll(item);
							// Accepting changes after doForAll and before Add means edits made by
							// doForAll count as the loaded state, so a caught exception leaves
							// earlier items unchanged.
							item.AcceptChanges(); //see remarks in XML-Documentation for this function
							collection.Add(item);
						}
					}
				}
			}
			return collection;
		}

		/// <summary>
		/// Speichern eines <see cref="CustomToolRight"/>-Objekting in einem eigenen Datenbanktransaktions-Kontext.
		/// </summary>
		/// <remarks>
		/// Für gewöhnlich ist die Methode <see cref="Save(IList{CustomToolRight})" /> vorzuziehen, damit mehrere Objekte in einem 
		/// gemeinsamen Transaktions-Kontext gespeichert werden können.
		/// </remarks>
		/// <param name="customToolRight"></param>
		/// <returns>
		///   <see cref="CoreErrorInfo"/>-Objekt bei Fehler, anderen Falls <c>null</c>
		/// </returns>
		public CoreErrorInfo Save(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRight customToolRight)
		{
			// A single object is wrapped in a list so that it is saved through the list overload
			// and its transaction.
			IList<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRight> list = new List<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRight>();
			list.Add(customToolRight);
			return Save(list);

		}

		/// <summary>
		/// Speichern von <see cref="List{CustomToolRight}"/>-Objektn in einem eigenen Datenbanktransaktions-Kontext.
		/// </summary>
		/// <remarks>
		/// Falls ein Fehler auftritt, wird das <see cref="CoreErrorInfo"/>-Objekt zurückgegeben
		/// </remarks>
		/// <param name="customToolRights"></param>
		/// <returns><see cref="CoreErrorInfo"/>-Objekt bei Fehler, anderen Falls <c>null</c></returns>
		public CoreErrorInfo Save(IList<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRight> customToolRights)
		{
			CoreErrorInfo coreErrorInfo = null;
			var provider = DataRepository.Provider;
			using (TransactionManager trm = provider.CreateTransaction())
			{
				// The whole list is saved in one transaction, so a failure on any item rolls back
				// all of them.
				trm.BeginTransaction();
				try
				{
					Save(trm, customToolRights);
					trm.Commit();
				}
				catch (Exception ex)
				{
					// The exception is not rethrown; callers have to check the returned
					// CoreErrorInfo, which is null on success.
					trm.Rollback();
					coreErrorInfo = new CoreErrorInfo(ex);
				}
			}
			return coreErrorInfo;
		}

		/// <summary>
		/// Speicherung innerhalb <see cref="TransactionManager"/>-Kontext
		/// </summary>
		/// <remarks>
		/// Falls ein Fehler auftritt, wird eine Exception geworfen, die
		/// außerhalb zu behandeln ist!
		/// </remarks>
		/// <param name="trm">Datenbankkontext <see cref="TransactionManager"/></param>
		/// <param name="customToolRight"></param>
		internal void Save(TransactionManager trm, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRight customToolRight)
		{
			IList<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRight> list = new List<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRight>();
			list.Add(customToolRight);
			// No transaction is started here; the caller owns trm and has to commit it or roll it
			// back.
			Save(trm, list);

		}

		/// <summary>
		/// Speicherung innerhalb <see cref="TransactionManager"/>-Kontext
		/// </summary>
		/// <remarks>
		/// Falls ein Fehler auftritt, wird eine Exception geworfen, die
		/// außerhalb zu behandeln ist!
		/// </remarks>
		/// <param name="trm">Datenbankkontext <see cref="TransactionManager"/></param>
		/// <param name="customToolRights"></param>
		internal void Save(TransactionManager trm, IList<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRight> customToolRights)
		{

			// The two transaction callbacks and the per-object callback are empty, so only the
			// saving done by DataHelper.Save runs.
			DataHelper.Save(trm, customToolRights
			   , (tm, p) => { }, (tm, p) => { }
			   , p => { }
			   , _CoreStartupInfo
			   );
		}

		public int CountCustomToolRights(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.FilterQueryBuilder fqb)
		{
			return CountCustomToolRights(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue.ToArray());
		}


		/// <summary>
		/// Liefert die Anzahl alle Objekte zurück.
		/// </summary>
		public int CountCustomToolRights(string where)
		{
			return
			   CountCustomToolRights(where, null, null);
		}


		/// <summary>
		/// Liefert die Anzahl alle Objekte zurück.
		/// </summary>
		public int CountCustomToolRights(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			int count = -1;

			var provider = DataRepository.Provider;
			using (var trm = provider.CreateTransaction())
			{
				string whereCondStatement = string.IsNullOrEmpty(where) ? string.Empty :
													string.Format(" Where {0}", where);

				// The filter is applied inside a subquery on the unaliased table, so a where clause
				// may qualify columns with the table name; for example "Col=@p1" becomes
				// "select count(0) from (Select * from dbo.T Where Col=@p1) as _sq_".
				string sqlCountStatement = string.Format("select count(0) from (Select * from dbo.{0}{1}) as _sq_",
					   dbTableName, whereCondStatement);
				using (var cmd = trm.Database.GetSqlStringCommand(sqlCountStatement))
				{
					cmd.CommandTimeout = provider.DefaultCommandTimeout;
					if (parameterValues != null)
					{
						// The parameterMapper is used whenever parameterValues is non-null, so
						// callers passing values must also pass a mapper or this throws.
						parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					}
					// The cast assumes SQL Server returns COUNT as int; the initial -1 is never
					// returned, because a failing query throws instead.
					count = (int)trm.Database.ExecuteScalar(cmd);
				}
			}
			return count;
		}


		/// <summary>
		/// Resolved once per type; Single() requires CustomToolRight to have exactly one key
		/// property, or the type initializer throws.
		/// </summary>
		private static string dbFieldNamePrimaryKey =
		   ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetFieldName(
				typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRight), ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.KeyPropertiesCache(typeof(
									   ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRight)).Single().Name);

		/// <summary>
		/// The table name is read from CustomToolRight and is inserted into every query built here
		/// as dbo.&lt;name&gt;.
		/// </summary>
		private static string dbTableName =
		   ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetTableName(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolRight));


	}
}
