using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{	
	///<summary>
	/// This class is the repository layer for all things related to the CustomToolsSchemaItem class. 
	/// </summary>		
	public class SqlCustomToolsSchemasRepository : ICustomToolsSchemasRepository
	{	
	
		//*********************************************************************
		#region Constructors(s)
		//*********************************************************************
		
		/// <summary>
		///   Creates a new instance of the repository
		/// </summary>
		public SqlCustomToolsSchemasRepository() 
		{	
			// Both constructors end in OnCreated, so any setup added there runs whichever
			// constructor is used.
			OnCreated();
		}
		
		/// <summary>
		/// Method stub that is useful in the repository implementation
		/// for initialization purposes.
		/// </summary>
		private void OnCreated()
		{
		}

		
		//=======================================================================
		// This variant has been added to support the ICoreStartup function -
		// RowCount calculation
		//-----------------------------------------------------------------------
		ICoreStartupInfo _CoreStartupInfo;

		/// <summary>
		///   Creates a new instance of the repository
		/// </summary>
		public SqlCustomToolsSchemasRepository(ICoreStartupInfo coreStartupInfo)
		{
			// This startup info is passed on to DataHelper.Save. The parameterless constructor
			// leaves it null.
			this._CoreStartupInfo = coreStartupInfo;
			OnCreated();
		}
		//=======================================================================
		
		
		//=======================================================================
		/// <summary>
		///   Provider that the repository uses to connect to the
		///   underlying data store.
		/// </summary>
		public ILeegooBuilderProvider CurrentProvider 
		{
			// The provider is read from DataRepository each time it is requested, so it always
			// reflects the current global provider.
			get { return DataRepository.Provider; }        
		}		
		//=======================================================================
		
		#endregion

	
		//*********************************************************************
		#region LoadByPrimaryKey(...)
		//*********************************************************************
		/// <summary>
		/// 	Loads a single record from the CUSTOM_TOOLS_SCHEMAS table.  If there is no matching record then
		/// 	this method will return a null reference.
		/// </summary>	
		/// <returns>
		/// 	Returns a CustomToolsSchemaItem object from which the caller can access all
		/// 	of the CUSTOM_TOOLS_SCHEMAS record data.
		/// </returns>			
		public CustomToolsSchemaItem LoadByPrimaryKey(Guid primaryKeyValue)
		{
			//-------------------------------------------------------------------
			string whereClause = String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey);

			// The mapper binds the single key value to the @p1 placeholder used in whereClause.
			IParameterMapper parametersMapper = new PrimaryKeyParameterMapper();
			
			// The array order must match the mapper's parameters; here there is only one, the key.
			object[] parametersValue = new object[]{primaryKeyValue};

			// SingleOrDefault returns null when no row matches and throws when more than one row
			// comes back. The key filter should therefore never yield more than one row.
			CustomToolsSchemaItem coll = SelectCustomToolsSchemas(whereClause, null, parametersMapper, parametersValue, null).SingleOrDefault();

			//-------------------------------------------------------------------
			if (coll != null)
				return coll;

			// Both branches return coll, so a missing record comes back as null.
			return null;
		}
		#endregion
		#region SelectCustomToolsSchemas(...)
		//*********************************************************************
		//*********************************************************************
		//*********************************************************************		
		///<summary>
		/// 	Retrieves a filtered list collection of CustomToolsSchemaItem objects in
		/// 	the underlying CUSTOM_TOOLS_SCHEMAS table.  The filter will be applied to the
		/// 	SQL Query along with the ordering.
		/// </summary>
		/// <param name="where">The filter to apply to the view. Specify 
		/// a null reference or empty string for no filter.</param>		
		/// <param name="orderby">The sort order to apply. Specify 
		/// a null reference or empty string for no sort order.</param>
		/// <param name="doForAll">The delegate called for each row. Specify
		/// a null reference for no delegate.</param>	
		/// <returns>A CustomToolsSchemas filled with all of the matching
		/// data.</returns>	
		public CustomToolsSchemas SelectCustomToolsSchemas(
			string where, 
			string orderby, 
			Action<CustomToolsSchemaItem> doForAll)
		{
			//-------------------------------------------------------------------
			return SelectCustomToolsSchemas(where, orderby, null, null, doForAll);
		}
		//*****************************************************************************
		/// <summary>
		/// 	Loads a single record from the CUSTOM_TOOLS_SCHEMAS table.  If there is no matching record then
		/// 	this method will return a null reference.
		/// </summary>	
		/// <returns>
		/// 	Returns a CustomToolsSchemaItem object from which the caller can access all
		/// 	of the CUSTOM_TOOLS_SCHEMAS record data.
		/// </returns>			
		public CustomToolsSchemaItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
		{
			//-------------------------------------------------------------------
			string whereClause = String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey);

			// The mapper binds the single key value to the @p1 placeholder used in whereClause.
			IParameterMapper parametersMapper = new PrimaryKeyParameterMapper();
			
			// The array order must match the mapper's parameters; here there is only one, the key.
			object[] parametersValue = new object[]{primaryKeyValue};

			// This is the same key lookup as the overload without the flag. When
			// isQueryControlFields is true, the result also carries the creator and modifier user
			// names.
			CustomToolsSchemaItem coll = SelectCustomToolsSchemas(whereClause, null, parametersMapper, parametersValue, null, isQueryControlFields).SingleOrDefault();

			//-------------------------------------------------------------------
			if (coll != null)
				return coll;

			// Both branches return coll, so a missing record comes back as null.
			return null;
		}
		//*****************************************************************************
		/// <summary>
		/// 	Retrieves a filtered list collection of CustomToolsSchemaItem objects in
		/// 	the underlying CUSTOM_TOOLS_SCHEMAS table.  The filter will be applied to the
		/// 	SQL Query along with the ordering.
		/// </summary>
		/// <param name="where">The filter to apply to the view. Specify 
		/// a null reference or empty string for no filter.</param>		
		/// <param name="orderby">The sort order to apply. Specify 
		/// a null reference or empty string for no sort order.</param>
		/// <param name="doForAll">The delegate called for each row. Specify
		/// a null reference for no delegate.</param>	
		/// <returns>A CustomToolsSchemas filled with all of the matching
		/// data.</returns>	
		public CustomToolsSchemas SelectCustomToolsSchemas(
			string where, 
			string orderby, 
			Action<CustomToolsSchemaItem> doForAll, bool isQueryControlFields)
		{
			//------------------------------------------------------------------
			return SelectCustomToolsSchemas(where, orderby, null, null, doForAll, isQueryControlFields);
		}
		
		/// <summary>
		/// 	Retrieves a filtered list collection of CustomToolsSchemaItem objects in
		/// 	the underlying CUSTOM_TOOLS_SCHEMAS table.  The filter will be applied to the
		/// 	SQL Query along with the ordering.
		/// </summary>
		/// <param name="fqb">A prepared FilterQueryBuilder object.</param>		
		/// <param name="doForAll">The delegate called for each row. Specify
		/// a null reference for no delegate.</param>	
		/// <returns>A CustomToolsSchemas filled with all of the matching
		/// data.</returns>	
		public CustomToolsSchemas SelectCustomToolsSchemas(
			FilterQueryBuilder fqb, 
			Action<CustomToolsSchemaItem> doForAll, bool isQueryControlFields)
		{
			// A value of -1 means no row limit, and the query then gets no Top clause. Any other
			// value is written as "Top n". For example, MaxRowNumber 50 gives "Select Top 50 *
			// from dbo.<table>".
			long MaxRowNumbers = -1;

			if (!fqb.MaxRowNumberUnlimited)
				MaxRowNumbers = fqb.MaxRowNumber;
			
			//------------------------------------------------------------------
			return SelectCustomToolsSchemas(MaxRowNumbers, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
		}
		
		/// <summary>
		/// 	Retrieves a filtered list collection of CustomToolsSchemaItem objects in
		/// 	the underlying CUSTOM_TOOLS_SCHEMAS table.  The filter will be applied to the
		/// 	SQL Query along with the ordering.
		/// </summary>
		/// <param name="where">The filter to apply to the view. Specify 
		/// a null reference or empty string for no filter.</param>		
		/// <param name="orderby">The sort order to apply. Specify 
		/// a null reference or empty string for no sort order.</param>
		/// <param name="parameterMapper">An IParameterMapper that will
		/// apply parameter data to the SQL command before execution.</param>
		/// <param name="parameterValues">The parameter data associated with the IParameterMapper.</param>
		/// <param name="doForAll">The delegate called for each row. Specify
		/// a null reference for no delegate.</param>	
		/// <returns>A CustomToolsSchemas filled with all of the matching
		/// data.</returns>	
		public CustomToolsSchemas SelectCustomToolsSchemas(
			string where, 
			string orderby, 
			IParameterMapper parameterMapper,
			object[] parameterValues, 
			Action<CustomToolsSchemaItem> doForAll,
			bool isQueryControlFields)
		{
			//-------------------------------------------------------------------
			return SelectCustomToolsSchemas(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}
		
		/// <summary>
		/// 	Retrieves a filtered list collection of CustomToolsSchemaItem objects in
		/// 	the underlying CUSTOM_TOOLS_SCHEMAS table.  The filter will be applied to the
		/// 	SQL Query along with the ordering.
		/// </summary>
		/// <param name="fqb">A prepared FilterQueryBuilder object.</param>		
		/// <param name="doForAll">The delegate called for each row. Specify
		/// a null reference for no delegate.</param>	
		/// <returns>A CustomToolsSchemas filled with all of the matching
		/// data.</returns>	
		public CustomToolsSchemas SelectCustomToolsSchemas(
			FilterQueryBuilder fqb, 
			Action<CustomToolsSchemaItem> doForAll)
		{
			long MaxRowNumbers = -1;

			// A value of -1 means no row limit. Otherwise the builder's limit becomes a Top
			// clause, while control fields stay off in this overload.
			if (!fqb.MaxRowNumberUnlimited)
				MaxRowNumbers = fqb.MaxRowNumber;
			
			//------------------------------------------------------------------
			return SelectCustomToolsSchemas(MaxRowNumbers, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
		}
		
		/// <summary>
		/// 	Retrieves a filtered list collection of CustomToolsSchemaItem objects in
		/// 	the underlying CUSTOM_TOOLS_SCHEMAS table.  The filter will be applied to the
		/// 	SQL Query along with the ordering.
		/// </summary>
		/// <param name="where">The filter to apply to the view. Specify 
		/// a null reference or empty string for no filter.</param>		
		/// <param name="orderby">The sort order to apply. Specify 
		/// a null reference or empty string for no sort order.</param>
		/// <param name="parameterMapper">An IParameterMapper that will
		/// apply parameter data to the SQL command before execution.</param>
		/// <param name="parameterValues">The parameter data associated with the IParameterMapper.</param>
		/// <param name="doForAll">The delegate called for each row. Specify
		/// a null reference for no delegate.</param>	
		/// <returns>A CustomToolsSchemas filled with all of the matching
		/// data.</returns>	
		public CustomToolsSchemas SelectCustomToolsSchemas(
			string where, 
			string orderby, 
			IParameterMapper parameterMapper,
			object[] parameterValues, 
			Action<CustomToolsSchemaItem> doForAll )
		{
			//-------------------------------------------------------------------
			return SelectCustomToolsSchemas(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}
	
		/// <summary>
		/// 	Retrieves a filtered list collection of CustomToolsSchemaItem objects in
		/// 	the underlying CUSTOM_TOOLS_SCHEMAS table.  The filter will be applied to the
		/// 	SQL Query along with the ordering.
		/// </summary>
		/// <param name="MaxRowNumber">The maximum number of items to include in the collection. 
		/// Specify -1 for unlimited.</param> 
		/// <param name="where">The filter to apply to the view. Specify 
		/// a null reference or empty string for no filter.</param>		
		/// <param name="orderby">The sort order to apply. Specify 
		/// a null reference or empty string for no sort order.</param>
		/// <param name="parameterMapper">An IParameterMapper that will
		/// apply parameter data to the SQL command before execution.</param>
		/// <param name="parameterValues">The parameter data associated with the IParameterMapper.</param>
		/// <param name="doForAll">The delegate called for each row. Specify
		/// a null reference for no delegate.</param>	
		/// <returns>A CustomToolsSchemas filled with all of the matching
		/// data.</returns>
		public CustomToolsSchemas SelectCustomToolsSchemas(
			long MaxRowNumber,
			string where, 
			string orderby, 
			IParameterMapper parameterMapper,
			object[] parameterValues, 
			Action<CustomToolsSchemaItem> doForAll,
			bool isQueryControlFields)
		{	
			//-------------------------------------------------------------------
			IRowMapper<CustomToolsSchemaItem> rMap =
				isQueryControlFields ? CustomToolsSchemaItemHelper.GetFullMap1() : CustomToolsSchemaItemHelper.GetFullMap();
			// The collection is filled in the order the reader returns rows, which follows orderby
			// when one is given.
			CustomToolsSchemas coll = new CustomToolsSchemas();

			// The transaction manager is created only to get a Database for the command. No
			// transaction is begun here, so the read runs outside an explicit transaction.
			LeegooBuilderProvider _Provider = DataRepository.Provider;
			//-------------------------------------------------------------------
			using (TransactionManager tm = _Provider.CreateTransaction())
			{
				//---------------------------------------------------------------
				string _whereClause = String.IsNullOrEmpty(where) ? String.Empty :  String.Format(" Where {0}", where);
				// A null or empty filter or sort order adds no clause at all. Both strings go into
				// the SQL text as given, so any values inside them belong in parameterValues
				// rather than in the text.
				string _orderByClause = String.IsNullOrEmpty(orderby) ? String.Empty : String.Format(" Order By {0}", orderby);

				//---------------------------------------------------------------
				string query = isQueryControlFields
					? String.Format("Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER\r\n    \t\t   \t\tLeft Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
						(MaxRowNumber == -1) ? String.Empty : "Top " + MaxRowNumber.ToString(),
						dbTableName,
						_whereClause,
						_orderByClause)
					: String.Format("Select {0} * from dbo.{1}{2}{3}",
						(MaxRowNumber == -1) ? String.Empty : "Top " + MaxRowNumber.ToString(),
						dbTableName,
						_whereClause,
						_orderByClause);

				//---------------------------------------------------------------
				using (DbCommand cmd = tm.Database.GetSqlStringCommand(query))
				{
					//-----------------------------------------------------------
					cmd.CommandTimeout = _Provider.DefaultCommandTimeout;

					//-----------------------------------------------------------
					if (parameterMapper != null)
						parameterMapper.AssignParameters(cmd,
					 		((from object x in parameterValues select x ?? DBNull.Value).ToArray()));

					//-----------------------------------------------------------
					using (NullableDataReader rdr =
					 		new NullableDataReader(tm.Database.ExecuteReader(cmd)))
					{
						// Each row is handled fully (mapped, passed to the delegate, accepted,
						// added) before the next is read. When no row matches, the empty
						// collection is returned, not null.
						while (rdr.Read())
						{
							// With control fields, GetFullMap1 is used because the query adds the
							// ModifierName and CreatorName columns from the two outer joins.
							// Without control fields, GetFullMap reads only the table's own
							// columns.
							CustomToolsSchemaItem c =
							 		rMap.MapRow(rdr);
							if (doForAll != null)
							 	doForAll(c);
							// This runs after doForAll, so any change the delegate makes to the
							// item becomes part of its accepted original state. The item then
							// reaches the caller unchanged, and a later save will not pick up the
							// delegate's edits.
							c.AcceptChanges();
							coll.Add(c);
						}
					} // using NullableDataReader rdr
				} // using cmd
			} // using tm

			//-------------------------------------------------------------------
			return coll;			
		}
		
		#endregion
	
		//*********************************************************************
		#region Save(...)
		//*********************************************************************
		/// <summary>
		/// 	Saves a list of CustomToolsSchemaItem objects.  This method allows you
		/// 	to specify a number of optional delegates that will be called throughout
		/// 	the save process for each CustomToolsSchemaItem.
		/// </summary>
		/// <param name="customToolsSchemaItem">A collection of CustomToolsSchemaItem objects
		/// 	that will be saved to the underlying CUSTOM_TOOLS_SCHEMAS table.  Deleted
		/// 	items will be automatically handled and removed from the underlying data
		/// 	store.</param>
		/// <returns>
		/// 	A CoreErrorInfo object that records an error condition.  If the
		/// 	save operation succeeds, this object will be null.  If an exception occurrs, 
		/// 	a CoreExceptionInfo object will be returned.
		/// </returns>
		public CoreErrorInfo Save(CustomToolsSchemaItem customToolsSchemaItem)
		{
			//-------------------------------------------------------------------
			List<CustomToolsSchemaItem> listCustomToolsSchemaItem =
				new List<CustomToolsSchemaItem>();
			// A single item is wrapped in a list so that it gets the same transaction, commit and
			// rollback handling as a batch.
			listCustomToolsSchemaItem.Add(customToolsSchemaItem);

			//-------------------------------------------------------------------
			return Save(listCustomToolsSchemaItem);
		}

		/// <summary>
		/// 	Saves a list of CustomToolsSchemaItem objects.  This method allows you
		/// 	to specify a number of optional delegates that will be called throughout
		/// 	the save process for each CustomToolsSchemaItem.
		/// </summary>
		/// <param name="customToolsSchemas">A collection of CustomToolsSchemaItem objects
		/// 	that will be saved to the underlying CUSTOM_TOOLS_SCHEMAS table.  Deleted
		/// 	items will be automatically handled and removed from the underlying data
		/// 	store.</param>
		/// <returns>
		/// 	A CoreErrorInfo object that records an error condition.  If the
		/// 	save operation succeeds, this object will be null.  If an exception occurrs, 
		/// 	a CoreExceptionInfo object will be returned.
		/// </returns>
		public CoreErrorInfo Save(IList<CustomToolsSchemaItem> customToolsSchemas)
		{
			// The result stays null when the save succeeds; null is the success signal.
			CoreErrorInfo ret = null;

			//-------------------------------------------------------------------
			using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
			{
				//---------------------------------------------------------------
				tm.BeginTransaction();

				//---------------------------------------------------------------
				try 
				{
					// All items are saved through the same transaction manager, so they are
					// committed together or not at all.
					Save(tm, customToolsSchemas);
					// The commit is reached only if every item saved without an exception.
					tm.Commit();
				} 
				catch (Exception ex) 
				{
					// On any failure, the whole batch is rolled back before the error is reported.
					// Items saved earlier in the list are therefore undone as well.
					tm.Rollback();

					// The exception is not rethrown. It is wrapped and returned, so callers must
					// check for a non-null result to detect failure.
					ret = new CoreErrorInfo(ex);
				}
			} // using TransactionManager			
			
			//-------------------------------------------------------------------
			return ret;
		}

		/// <summary>
		/// 	Saves a single CustomToolsSchemaItem.
		/// </summary>
		/// <param name="trm">An open TransactionManager object.</param>
		/// <param name="customToolsSchemaItem">The CustomToolsSchemaItem that will be saved
		/// 	to the underlying CUSTOM_TOOLS_SCHEMAS table.</param>
		internal void Save(TransactionManager trm, CustomToolsSchemaItem customToolsSchemaItem)
		{
			//-------------------------------------------------------------------
			List<CustomToolsSchemaItem> listCustomToolsSchemaItem =
				new List<CustomToolsSchemaItem>();
			// A single item is wrapped in a list so that it runs inside the caller's open
			// transaction. This overload neither commits nor rolls back.
			listCustomToolsSchemaItem.Add(customToolsSchemaItem);

			//-------------------------------------------------------------------
			Save(trm, listCustomToolsSchemaItem);
		}
		
		/// <summary>
		/// 	Saves a list of CustomToolsSchemaItem objects.  This method allows you
		/// 	to specify a number of optional delegates that will be called throughout
		/// 	the save process for each CustomToolsSchemaItem.
		/// </summary>
		/// <param name="trm">An open TransactionManager object.</param>
		/// <param name="customToolsSchemas">A collection of CustomToolsSchemaItem objects
		/// 	that will be saved to the underlying CUSTOM_TOOLS_SCHEMAS table.  Deleted
		/// 	items will be automatically handled and removed from the underlying data
		/// 	store.</param>
		internal void Save(TransactionManager trm, IList<CustomToolsSchemaItem> customToolsSchemas)
		{
			//-------------------------------------------------------------------
			DataHelper.Save<CustomToolsSchemaItem>(trm, customToolsSchemas,
				(tm, p) => { }, 
				(tm, p) => { },
				p => { }, _CoreStartupInfo);
		}
		
		#endregion
	
		//*****************************************************************************
		#region Count
		//*****************************************************************************
		
		/// <summary>
		/// 	Counts a filtered list collection of CustomToolsSchemaItem objects in
		/// 	the underlying CUSTOM_TOOLS_SCHEMAS table.  The filter will be applied to the
		/// 	SQL Query along with the ordering.
		/// </summary>
		/// <param name="fqb">A prepared FilterQueryBuilder object.</param>		
		/// <returns>- A count of CustomToolsSchemas of all of the matching
		/// data.</returns>	
		public int CountCustomToolsSchemas(FilterQueryBuilder fqb)
		{
			//-------------------------------------------------------------------
			return CountCustomToolsSchemas(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
		}
		
		/// <summary>
		/// 	Retrieves a filtered list collection of CustomToolsSchemaItem objects in
		/// 	the underlying CUSTOM_TOOLS_SCHEMAS table.  The filter will be applied to the
		/// 	SQL Query along with the ordering.
		/// </summary>
		/// <param name="where">The filter to apply to the view. Specify 
		/// a null reference or empty string for no filter.</param>		
		/// <returns>- A count of CustomToolsSchemas of all of the matching
		/// data.</returns>	
		public int CountCustomToolsSchemas(string where)
		{
			//-------------------------------------------------------------------
			return CountCustomToolsSchemas(where, null, null);
		}
		
		/// <summary>
		/// 	Retrieves a filtered list collection of CustomToolsSchemaItem objects in
		/// 	the underlying CUSTOM_TOOLS_SCHEMAS table.  The filter will be applied to the
		/// 	SQL Query along with the ordering.
		/// </summary>
		/// <param name="where">The filter to apply to the view. Specify 
		/// a null reference or empty string for no filter.</param>		
		/// <param name="parameterMapper">An IParameterMapper that will
		/// apply parameter data to the SQL command before execution.</param>
		/// <param name="parameterValues">The parameter data associated with the IParameterMapper.</param>
		/// <returns>- A count of CustomToolsSchemas of all of the matching
		/// data.</returns>	
		public int CountCustomToolsSchemas(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			//-------------------------------------------------------------------
			int count = -1;
			// The table is counted through a subquery on the unaliased table, with the filter applied
			// inside it. Any sort order is left out because it does not change the count. count(0)
			// yields an int, which is why the scalar result can be cast to int.
			LeegooBuilderProvider _Provider = DataRepository.Provider;
			//-------------------------------------------------------------------
			using (TransactionManager tm = _Provider.CreateTransaction())
			{
				//---------------------------------------------------------------
				string _whereClause = string.IsNullOrEmpty(where) ? string.Empty :  String.Format(" Where {0}", where);

				//---------------------------------------------------------------
				string query = String.Format("select count(0) from (Select * from dbo.{0}{1}) as _sq_",
					dbTableName,
					_whereClause);

				//---------------------------------------------------------------
				using (DbCommand cmd = tm.Database.GetSqlStringCommand(query))
				{
					//-----------------------------------------------------------
					cmd.CommandTimeout = _Provider.DefaultCommandTimeout;
										
					//-----------------------------------------------------------
					if (parameterValues != null) parameterMapper.AssignParameters(cmd, ((from object x in parameterValues select
						x ?? DBNull.Value).ToArray()));

					//-----------------------------------------------------------
					count = (int)tm.Database.ExecuteScalar(cmd);
				} // using cmd
			} // using tm

			//-------------------------------------------------------------------
			return count;
		}
		
		#endregion
		//*****************************************************************************
		//*****************************************************************************
		
		
		#region Private members
		//=================================
		static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(CustomToolsSchemaItem), DataHelper.KeyPropertiesCache(typeof(CustomToolsSchemaItem)).Single().Name);
		/// <summary>
		/// The table name and key field name are resolved once per type from
		/// CustomToolsSchemaItem's metadata. The key lookup uses Single, so the item type must
		/// declare exactly one key property, or type initialization fails.
		/// </summary>
		static string dbTableName = DataHelper.GetTableName(typeof(CustomToolsSchemaItem));
		#endregion
		
	}
	
	
}
