using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary
{
	public class SqlAttributeDictionaryRepository : IAttributeDictionaryRepository
	{
		ICoreStartupInfo _CoreStartupInfo;
		
		/// <summary>
		/// สร้าง AttributeDictionaryEntry ขึ้นมาใหม่ และใส่ค่า primary key ที่เป็น Guid ให้พร้อม
		/// </summary>
		/// <param name="localAttributeID"></param>
		/// <returns></returns>
		public AttributeDictionaryEntry NewDictionaryEntry (Guid localAttributeID)
		{
			var ad = new AttributeDictionaryEntry ();

			// The key is assigned here from the core utilities repository, so new entries are
			// saved with an identifier already set.
			ad.AttributeDefitionDictionaryID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
			ad.LocalAttributeID = localAttributeID;
			// Audit fields are filled by the startup info; an instance built with the
			// parameterless constructor has no startup info and fails here.
			_CoreStartupInfo.AssignRecControlFields (ad);
			return ad;
		}


		public SqlAttributeDictionaryRepository ()
		{
		}
		
		public SqlAttributeDictionaryRepository (ICoreStartupInfo coreStartupInfo)
		{
			_CoreStartupInfo = coreStartupInfo;
		}
		
		private static string dbTableName = DataHelper.GetTableName(typeof(AttributeDictionaryEntry));
		/// <summary>
		/// The entry type must have exactly one key property; Single throws at type initialisation
		/// otherwise.
		/// </summary>
		private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(AttributeDictionaryEntry), DataHelper.KeyPropertiesCache(typeof(AttributeDictionaryEntry)).Single().Name);
		
		public ILeegooBuilderProvider CurrentProvider
		{ 
			get { return DataRepository.Provider; }
		}
		
		/// <summary>
		/// 	Gets a row from the <c cref="AttributeDictionaryEntry"></c> class that is associated with the Attribute_Dictionary table.
		/// 	Deep load is not performed.
		/// </summary>
		/// <param name="primaryKeyValue">A <see cref="Guid"/> instance that references the primary key.</param>
		/// <returns>Returns a <see cref="AttributeDictionaryEntry"/> instance.</returns>
		public AttributeDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue)
		{
			string where = string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey);
			// The key filter uses @p1, which PrimaryKeyParameterMapper binds to the single value;
			// SingleOrDefault returns null when no row matches and throws if more than one does.
			return SelectAttributeDictionary(where, null, new PrimaryKeyParameterMapper(), new object[]{primaryKeyValue}, null).SingleOrDefault ();
		}
		
		public AttributeDictionary SelectAttributeDictionary(string where, string orderby, Action<AttributeDictionaryEntry> doForAll)
		{
			return SelectAttributeDictionary(where, orderby, null, null, doForAll);
		}
		
		public AttributeDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
		{
			string where = string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey);
			return SelectAttributeDictionary(where, null, new PrimaryKeyParameterMapper(), new object[]{primaryKeyValue}, null, isQueryControlFields).SingleOrDefault ();
		}
		
		public AttributeDictionary SelectAttributeDictionary(string where, string orderby, Action<AttributeDictionaryEntry> doForAll, bool isQueryControlFields)
		{
			return SelectAttributeDictionary(where, orderby, null, null, doForAll, isQueryControlFields);
		}
		
		public AttributeDictionary SelectAttributeDictionary(FilterQueryBuilder fqb, Action<AttributeDictionaryEntry> doForAll, bool isQueryControlFields)
		{
			// MaxRowNumberUnlimited is turned into -1, the value the core select treats as "no Top
			// clause"; any other value, e.g. 50, yields "Select Top 50 ...".
			long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectAttributeDictionary(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
		}
		
		/// <summary>
		/// Searches using the criteria provided. <c cref="SelectAttributeDictionary"></c> is an overloaded method.
		/// </summary>
		/// <param name="where">The search criteria</param>
		/// <param name="orderby">The sort expression.</param>
		/// <param name="doForAll">An Action&lt;AttributeDictionaryEntry&gt; that can be used to set some properties before AcceptChanges is called.</param>
		/// <returns>Returns a collection of <c cref="AttributeDictionaryEntry"></c> instances.</returns>
		public AttributeDictionary SelectAttributeDictionary(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<AttributeDictionaryEntry> doForAll, bool isQueryControlFields)
		{
			return SelectAttributeDictionary(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}
		
		public AttributeDictionary SelectAttributeDictionary(FilterQueryBuilder fqb, Action<AttributeDictionaryEntry> doForAll)
		{
			long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectAttributeDictionary(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
		}
		
		/// <summary>
		/// Searches using the criteria provided. <c cref="SelectAttributeDictionary"></c> is an overloaded method.
		/// </summary>
		/// <param name="where">The search criteria</param>
		/// <param name="orderby">The sort expression.</param>
		/// <param name="doForAll">An Action&lt;AttributeDictionaryEntry&gt; that can be used to set some properties before AcceptChanges is called.</param>
		/// <returns>Returns a collection of <c cref="AttributeDictionaryEntry"></c> instances.</returns>
		public AttributeDictionary SelectAttributeDictionary(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<AttributeDictionaryEntry> doForAll)
		{
			return SelectAttributeDictionary(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}
		
		/// <summary>
		/// Searches using the criteria provided. <c cref="SelectAttributeDictionary"></c> is an overloaded method.
		/// </summary>
		/// <param name="MaxRowNumber">The maximum number of rows to return, or -1 for no limit.</param>
		/// <param name="where">The search criteria</param>
		/// <param name="orderby">The sort expression.</param>
		/// <returns>Returns a collection of <c cref="AttributeDictionaryEntry"></c> instances.</returns>
		public AttributeDictionary SelectAttributeDictionary(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<AttributeDictionaryEntry> doForAll, bool isQueryControlFields)
		{
			IRowMapper<AttributeDictionaryEntry> rm = isQueryControlFields ? AttributeDictionaryEntryHelper.GetFullMap1 () : AttributeDictionaryEntryHelper.GetFullMap ();
			AttributeDictionary rowCollection = new AttributeDictionary();
			LeegooBuilderProvider provider = DataRepository.Provider;

			// A transaction manager is created only to reach the database object; no transaction
			// is begun for reads.
			using ( TransactionManager transactionManager = provider.CreateTransaction())
			{

				// Where and order by text are inserted verbatim; only values passed through the
				// parameter mapper are sent as parameters.
				string whereEx = string.IsNullOrEmpty (where) ? string.Empty : string.Format (" Where {0}", where);
				string orderbyEx = string.IsNullOrEmpty (orderby) ? string.Empty : string.Format (" Order By {0}", orderby);
				// With control fields the select joins SYS_BENUTZER twice so each row carries
				// ModifierName (from CHG_USER) and CreatorName (from REC_USER); the columns must
				// match GetFullMap1, while the plain select must match GetFullMap.
				string strSelect = isQueryControlFields ? string.Format (@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}"
		                                                         , MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString (), dbTableName, whereEx, orderbyEx) : string.Format ("Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString (), dbTableName, whereEx, orderbyEx);

				using (DbCommand cmd = transactionManager.Database.GetSqlStringCommand (strSelect))
				{
					cmd.CommandTimeout = provider.DefaultCommandTimeout;
					// The mapper decides whether values are applied; parameterValues must be
					// non-null whenever a mapper is given.
					if (parameterMapper != null)
						parameterMapper.AssignParameters (cmd, parameterValues.Select(x => x == null ? DBNull.Value : x).ToArray ());

					using (IDataReader reader = new NullableDataReader (transactionManager.Database.ExecuteReader (cmd)))
					{
						while (reader.Read ())
						{
							AttributeDictionaryEntry record = rm.MapRow (reader);
							if (doForAll != null)
								doForAll (record);
							// AcceptChanges runs after doForAll so values set by the callback
							// count as loaded state rather than pending changes.
							record.AcceptChanges ();
							rowCollection.Add (record);
						}
					}
				}
			}

			return rowCollection;
		}

		/// <summary>
		/// Save the AttributerDictionaryEntry object with any child records  that need saving.
		/// </summary>
		/// <param name="attributeDictionaryEntry">The <c cref="AttributeDictionaryEntry"></c> object to save.</param>
		public CoreErrorInfo Save (AttributeDictionaryEntry attributeDictionaryEntry)
		{
			var l = new List<AttributeDictionaryEntry>();
			l.Add (attributeDictionaryEntry);
			return Save(l);
		}

		public CoreErrorInfo Save (IList<AttributeDictionaryEntry> attributeDictionary)
		{
			CoreErrorInfo errorInfo = null;

			using (TransactionManager transactionManager = DataRepository.Provider.CreateTransaction())
			{
				// All entries are written in one transaction: one failure rolls back the whole
				// list.
				transactionManager.BeginTransaction ();

				try
				{
					Save(transactionManager, attributeDictionary);
					transactionManager.Commit ();
				}
				catch (Exception ex)
				{
					// Errors are not rethrown; the caller gets a CoreErrorInfo, and null means
					// every entry was saved.
					transactionManager.Rollback ();
					errorInfo = new CoreErrorInfo (ex);
				}
			}
			
			return errorInfo;
		}

		/// <summary>
		/// Internal overloads take an existing transaction so callers can save entries together
		/// with other records and commit once.
		/// </summary>
		internal void Save (TransactionManager trm, AttributeDictionaryEntry attributeDictionaryEntry)
		{
			var l = new List<AttributeDictionaryEntry>();
			l.Add (attributeDictionaryEntry);
			Save(trm, l);
		}

		internal void Save (TransactionManager trm, IList<AttributeDictionaryEntry> attributeDictionary)
		{
			// The three callbacks are left empty, so DataHelper.Save only writes the entries
			// themselves with no child records.
			DataHelper.Save (trm, 
			                 attributeDictionary, 
			                 (transactionManager, attributeDictionaryEntry) => {
			},
			                 (transactionManager, attributeDictionaryEntry) => {
			},
			                 attributeDictionaryEntry => {
			                 	// Nothing to do here (currently)
			},
			                 _CoreStartupInfo);
		}


		public int CountAttributeDictionary(FilterQueryBuilder fqb)
		{
			return this.CountAttributeDictionary(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
		}
		
		/// <summary>
		/// Counts the rows from the Attribute_Dictionary table that match the search criteria.
		/// </summary>
		/// <param name="where">The criteria to satisfy when querying Attribute_Dictionary</param>
		/// <returns>Returns the number of matching rows.</returns>
		public int CountAttributeDictionary(string where)
		{
			return CountAttributeDictionary(where, null, null);
		}
		
		public int CountAttributeDictionary(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			int results = -1;
			LeegooBuilderProvider provider = DataRepository.Provider;
			
			using (TransactionManager transactionManager = provider.CreateTransaction())
			{
				string whereEx = string.IsNullOrEmpty (where) ? string.Empty : string.Format (" Where {0}", where);
				// The filter is applied inside a derived table aliased _main, so the outer
				// count(0) sees exactly the rows the where clause keeps; with no where it counts
				// the whole table.
				string strSelect = string.Format ("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereEx);
				
				using (DbCommand cmd = transactionManager.Database.GetSqlStringCommand (strSelect))
				{
					cmd.CommandTimeout = provider.DefaultCommandTimeout;
					
					// The count checks the values, not the mapper, so a caller passing values must
					// also pass a mapper.
					if (parameterValues != null)
						parameterMapper.AssignParameters (cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());

					// count returns an int in SQL Server, so the unboxing cast matches the
					// scalar's type.
					results = (int)transactionManager.Database.ExecuteScalar (cmd);
				}
			}

			return results;
		}
	}
}
