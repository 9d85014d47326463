/*
 * Loads, creates, saves and counts attribute range value records and the dictionary entries
 * attached to each one, all against SQL Server. GetLocalAttributeRangeValues sends a list of
 * attribute IDs as XML in one batch and reads two result sets: dictionary entries first, grouped
 * by range value ID, then the range values, which get those entries attached and are grouped by
 * local attribute ID. Every SelectAttributeRangeValues overload and both LoadByPrimaryKey
 * overloads end in the seven-argument SelectAttributeRangeValues, which builds the SELECT from
 * caller-supplied filter and sort text. Save runs in a transaction that writes each range value
 * and, through AfterSave, its dictionary.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Xml;

using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

using Z.ExtensionMethods;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary;

#endregion

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AttributeDefinitions
{	
	/// <summary>
	/// The SqlClient data access implementation of the <see cref="IAttributeRangeValuesRepository"/> interface.
	/// </summary>
	public  class SqlAttributeRangeValuesRepository : IAttributeRangeValuesRepository
	{

		#region Private Members

		/// <summary>
		/// Computed once when the type is initialized; Single throws there unless
		/// AttributeRangeValue has exactly one key property.
		/// </summary>
		static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(AttributeRangeValue), DataHelper.KeyPropertiesCache(typeof(AttributeRangeValue)).Single().Name);
		static string dbTableName = DataHelper.GetTableName(typeof(AttributeRangeValue));

		/// <summary>
		/// Set by OnCreated from the provider default, and read only by
		/// GetLocalAttributeRangeValues; the select and count methods read
		/// provider.DefaultCommandTimeout directly.
		/// </summary>
		int CommandTimeout;
				
		/// <summary>
		/// Set only by the constructor that takes it, and null after the parameterless one, yet
		/// NewAttributeRangeValue and every Save path pass it on or call it.
		/// </summary>
		ICoreStartupInfo _CoreStartupInfo;
		#endregion

		#region Methods:Public
		
		/// <summary>
		/// Gets the list of AttributeRangeValue items for one or several attributes from the database.
		/// </summary>
		/// <remarks>The AttributeRangeValue item consists of all the Dictionary and AttributeRangeValue Entries. This structure is mirrored in the database with all Dictionary-entries than AttrRangeVal and after that all the AttrRangeVal-entries.</remarks>
		public AttributeRangeValuesDictionary GetLocalAttributeRangeValues(IList<Guid> localAttributeIDs)
		{
			// The resulting XML must match what the batch below reads: nodes at /Values, each read
			// through its first Value child as a uniqueidentifier.
			string xmlItems = CoreHelper.GetXMLFragment<Guid>(localAttributeIDs, false, "Value", "a");
			var db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;

			// This method opens and closes its own connection instead of going through a
			// TransactionManager as the other query methods do.
			DbConnection conn = db.CreateConnection();
			conn.Open();


			// The temp table's primary key makes a duplicated input ID fail the INSERT. The two
			// SELECTs must stay in this order, because the reader loop expects dictionary entries
			// in the first result set and range values in the second. The OPTIMIZE FOR NULL hint
			// keeps the plan from being tuned to one particular XML value.
			string cmd = @"begin
        CREATE TABLE #AttributeTempTable(
             [STAMM_ATTRDEF_ID] [uniqueidentifier] PRIMARY KEY
        ) ON [PRIMARY]

        INSERT INTO #AttributeTempTable(STAMM_ATTRDEF_ID)
            SELECT [R].[nref].value('Value[1]', 'uniqueidentifier') STAMM_ATTRDEF_ID
            FROM  @XML_ITEMS.nodes('/Values') AS R(nref) OPTION (OPTIMIZE FOR ( @XML_ITEMS = NULL ))

        Select * From STAMM_ATTRRANGEVALDICTIONARY ad WHERE ad.STAMM_ATTRRANGEVAL_ID IN (select STAMM_ATTRRANGEVAL_ID From STAMM_ATTRRANGEVAL av, #AttributeTempTable tt Where av.STAMM_ATTRDEF_ID = tt.STAMM_ATTRDEF_ID)

        Select * From STAMM_ATTRRANGEVAL av, #AttributeTempTable tt Where av.STAMM_ATTRDEF_ID = tt.STAMM_ATTRDEF_ID Order By av.LFD

end
";

            // Maps a range value ID, as the boxed value from the reader, to its dictionary
            // entries. The later lookup by AttributeRangeValueID relies on the two keys comparing
            // equal.
            Hashtable hsDictEntries = new Hashtable();
			// Keyed by local attribute ID; an attribute with no range values gets no key at all,
			// not an empty list.
			AttributeRangeValuesDictionary localattributeRangeValues = new AttributeRangeValuesDictionary();            

			using (DbCommand dbCommand = db.GetSqlStringCommand(cmd))
			{
				dbCommand.Connection = conn;
                dbCommand.CommandTimeout = CommandTimeout;

                DbParameter _xmlItemsParameter = dbCommand.CreateParameter();
                _xmlItemsParameter.DbType = DbType.Xml;
                _xmlItemsParameter.Direction = ParameterDirection.Input;
                _xmlItemsParameter.ParameterName = "@XML_ITEMS";
                _xmlItemsParameter.Value = xmlItems;
                dbCommand.Parameters.Add(_xmlItemsParameter);
				
				using (IDataReader reader = dbCommand.ExecuteReader())
				{
					using (NullableDataReader dr = new NullableDataReader(reader))
					{
						while (dr.Read())
						{
							var entry = new AttributeRangeValueDictionaryEntry();

							AttributeRangeValueDictionaryEntryHelper.FullMap(entry, dr);
							// Clears the change state left by the mapping, so a freshly loaded
							// entry does not count as modified.
							entry.AcceptChanges();

                            List<AttributeRangeValueDictionaryEntry> listEntries = hsDictEntries[dr["STAMM_ATTRRANGEVAL_ID"]] as List<AttributeRangeValueDictionaryEntry>;
                            if (listEntries == null)
                            {
                                listEntries = new List<AttributeRangeValueDictionaryEntry>();
                                hsDictEntries.Add(dr["STAMM_ATTRRANGEVAL_ID"], listEntries);
                            }
                            listEntries.Add(entry);                                                        
						}


                    // Moves to the range value result set, which is ordered by LFD, so each
                    // attribute's list keeps that order.
                    if (dr.NextResult())
                        while (dr.Read())
						{
							var ar = new AttributeRangeValue();
							AttributeRangeValueHelper.FullMap(ar, dr);                            
                            // Every returned range value gets a dictionary, even when it has no
                            // entries, so Dictionary is never null here.
                            ar.Dictionary = new AttributeRangeValueDictionary();

                            List<AttributeRangeValueDictionaryEntry> listEntries = hsDictEntries[ar.AttributeRangeValueID] as List<AttributeRangeValueDictionaryEntry>;
                            if (listEntries != null)
                            {
                                foreach (var entry in listEntries)
                                {
                                    ar.Dictionary.Add(entry);
                                    // Links each entry back to its owning range value.
                                    entry.AttributeRangeValue = ar;
                                }
                            }
                            // Called after the entries are attached, so attaching them is not
                            // tracked as a change.
                            ar.AcceptChanges();

                            AttributeRangeValues attRangeVals;

                            // Creates the per-attribute list on first sight of a LocalAttributeID
                            // and reuses it for later rows.
                            if (!localattributeRangeValues.TryGetValue(ar.LocalAttributeID, out attRangeVals))
                            {
                                attRangeVals = new AttributeRangeValues();
                                localattributeRangeValues[ar.LocalAttributeID] = attRangeVals;
                            }
							attRangeVals.Add(ar);
                        }                        
					}
				}
            }
            
            hsDictEntries = null;
			conn.Close();
			conn.Dispose();

			return localattributeRangeValues;
        }
        
        /// <summary>
		/// Create a new AttributeRangeValue item...
		/// </summary>
		public AttributeRangeValue NewAttributeRangeValue()
		{			
			AttributeRangeValue entity = new AttributeRangeValue();
			// The new ID comes from ICoreUtilsRepository, so the record has its key before it is
			// ever saved.
			entity.AttributeRangeValueID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();

            entity.Dictionary = new AttributeRangeValueDictionary();    
			// Needs the instance to have been built with an ICoreStartupInfo.
			_CoreStartupInfo.AssignRecControlFields(entity);

			return entity;
		}

	    #endregion

		#region Constructors:Public

		/// <summary>
		/// Initializes a new instance of the <see cref="SqlAttributeRangeValuesRepository"/> class.
		/// </summary>
		public SqlAttributeRangeValuesRepository()
		{
			OnCreated();
		}
        void OnCreated()
        {
            // Both constructors call this, so CommandTimeout is set whichever constructor is used.
            CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
        }
		
		/// <summary>
		/// Initializes a new instance of the <see cref="SqlAttributeRangeValuesRepository"/> class.
		/// </summary>
		/// <param name="coreStartupInfo">The core startup info.</param>
		public SqlAttributeRangeValuesRepository(ICoreStartupInfo coreStartupInfo)
		{			
			_CoreStartupInfo = coreStartupInfo;
            OnCreated();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Returns the current provider
		/// </summary>
		public ILeegooBuilderProvider CurrentProvider
		{
			get { return DataRepository.Provider; }
		}

		#endregion

		#region Select Methods:Public

		
		/// <summary>
		/// Gets a single AttributeRangeValue item by its primary key from the database.
		/// </summary>
		public AttributeRangeValue LoadByPrimaryKey(Guid primaryKeyValue)
		{
			// The filter becomes "<table>.<key column>=@p1", with the value bound by
			// PrimaryKeyParameterMapper. SingleOrDefault returns null when no row matches and
			// throws if more than one does.
			return SelectAttributeRangeValues(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
		}

		/// <summary>
		/// Gets an AttributeRangeValues list from the database.
		/// </summary>
		public AttributeRangeValues SelectAttributeRangeValues(string where, string orderby, Action<AttributeRangeValue> doForAll)
		{
			// Passes no parameter mapper or values, so any parameters the where text names stay
			// unbound.
			return SelectAttributeRangeValues(where, orderby, null, null, doForAll);
		}

		/// <summary>
		/// Gets a single AttributeRangeValue item by its primary key from the database.
		/// </summary>
		public AttributeRangeValue LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
		{
			// Same as the other LoadByPrimaryKey, but isQueryControlFields also selects the
			// creator and modifier names.
			return SelectAttributeRangeValues(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
		}

		/// <summary>
		/// Gets an AttributeRangeValues list from the database.
		/// </summary>
		public AttributeRangeValues SelectAttributeRangeValues(string where, string orderby, Action<AttributeRangeValue> doForAll, bool isQueryControlFields)
		{
			return SelectAttributeRangeValues(where, orderby, null, null, doForAll, isQueryControlFields);
		}

		/// <summary>
		/// Gets an AttributeRangeValues list from the database.
		/// </summary>
		public AttributeRangeValues SelectAttributeRangeValues(FilterQueryBuilder fqb, Action<AttributeRangeValue> doForAll, bool isQueryControlFields)
        {
			// A MaxRowNumberUnlimited builder is turned into -1, the value that leaves out the TOP
			// clause.
			long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			
			return SelectAttributeRangeValues(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

		/// <summary>
		/// Gets an AttributeRangeValues list from the database.
		/// </summary>
		public AttributeRangeValues SelectAttributeRangeValues(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<AttributeRangeValue> doForAll, bool isQueryControlFields)
		{
			return SelectAttributeRangeValues(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}

		/// <summary>
		/// Gets an AttributeRangeValues list from the database.
		/// </summary>
		public AttributeRangeValues SelectAttributeRangeValues(FilterQueryBuilder fqb, Action<AttributeRangeValue> doForAll)
        {
			long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			
			// This overload never queries control fields.
			return SelectAttributeRangeValues(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }			

		/// <summary>
		/// Gets an AttributeRangeValues list from the database.
		/// </summary>
		public AttributeRangeValues SelectAttributeRangeValues(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<AttributeRangeValue> doForAll)
		{
			return SelectAttributeRangeValues(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}		

		/// <summary>
		/// Gets an AttributeRangeValues list from the database.
		/// </summary>
		/// <param name="MaxRowNumber">The maximum number of Rows that will be retrieved. The value '-1' returns all rows.</param>
		/// <param name="where">The filter for WHERE clause.</param>
		/// <param name="orderby">The columns that control sorting.</param>
		/// <param name="parameterValues">The sql parameter values. May be null.</param>	
		/// <param name="parameterMapper">The factory that creates a mapping between the parameter values and the database.</param>
		public  AttributeRangeValues SelectAttributeRangeValues(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<AttributeRangeValue> doForAll, bool isQueryControlFields)
		{
			// The mapper chosen here must match the column set of the SQL chosen below, which has
			// extra name columns when control fields are queried.
			var helper = isQueryControlFields ? AttributeRangeValueHelper.GetFullMap1() : AttributeRangeValueHelper.GetFullMap();

			var list = new AttributeRangeValues();
			LeegooBuilderProvider provider = DataRepository.Provider;

			// Supplies the Database for the command; no BeginTransaction call is made on this read
			// path.
			using (TransactionManager tm = provider.CreateTransaction())
			{
				// The where and orderby strings go into the SQL text exactly as given; only values
				// passed through the mapper become parameters.
				string filter = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				string sort = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);

				// For example, MaxRowNumber 10, where "X=@p1" and orderby "LFD" without control
				// fields give "Select Top 10 * from dbo.<table> Where X=@p1 Order By LFD". The
				// control-field form left-joins SYS_BENUTZER twice, on CHG_USER for ModifierName
				// and on REC_USER for CreatorName, so rows with no matching user are still
				// returned.
				string sql = isQueryControlFields ? string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, filter, sort) : string.Format(
											@"Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, filter, sort);

				using (DbCommand dbCommand = tm.Database.GetSqlStringCommand(sql))
				{
					dbCommand.CommandTimeout = provider.DefaultCommandTimeout;

					// Null parameter values are sent as DBNull.Value. The mapper is checked here,
					// while CountAttributeRangeValues checks parameterValues instead.
					if (parameterMapper != null)
						parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());

					using (IDataReader reader = tm.Database.ExecuteReader(dbCommand))
					{
						using (var dr = new NullableDataReader(reader))
							while (dr.Read())
							{
								AttributeRangeValue item = helper.MapRow(dr);									

								// doForAll runs before AcceptChanges, so anything it changes on
								// the item counts as loaded state, not as an edit.
								if (doForAll != null)
									doForAll(item);

								item.AcceptChanges();
								list.Add(item);
							}
					}
				}
			}

			return list;
		}

		#endregion

		#region Save methods

		/// <summary>
		/// Save a single AttributeRangeValue entity
		/// </summary>		
		public CoreErrorInfo Save(AttributeRangeValue attributeRangeValue)
		{
			// Puts the single item in a one-element list so it follows the same transactional path
			// as a batch.
			var list = new List<AttributeRangeValue>();
			list.Add(attributeRangeValue);

			return Save(list);
		}

		/// <summary>
		/// Save a collection of AttributeRangeValues
		/// </summary>		
		public CoreErrorInfo Save(IList<AttributeRangeValue> attributeRangeValues)
		{
			// A null return means success. On any exception the transaction is rolled back and the
			// exception is returned wrapped, not thrown.
			CoreErrorInfo cie = null;

			using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
			{
				tm.BeginTransaction();
				try
				{
					Save(tm, attributeRangeValues);					
					tm.Commit();
				}
				catch (Exception ex)
				{
					tm.Rollback();

					cie = new CoreErrorInfo(ex);
				}
			}
			return cie;
		}
		
		/// <summary>
		/// The internal overloads use the caller's transaction and neither commit nor roll back, so
		/// the save joins a larger unit of work.
		/// </summary>
		internal void Save(TransactionManager trm, AttributeRangeValue attributeRangeValue)
		{
			var list = new List<AttributeRangeValue>();
			list.Add(attributeRangeValue);

			Save(trm, list);
		}

		internal void Save(TransactionManager trm, IList<AttributeRangeValue> attributeRangeValues)
		{
			// Only the after-save callback does work: each range value's dictionary is written
			// after the range value itself, inside the same transaction.
			DataHelper.Save(trm, attributeRangeValues, (tm, p) => { }, (tm, p) => AfterSave(tm, p), p => { }, _CoreStartupInfo);			
		}

		void AfterSave(TransactionManager tm, AttributeRangeValue attributeRangeValue)
		{
			// Passes null for every callback, so dictionary entries are saved with no extra steps.
			DataHelper.Save(tm, attributeRangeValue.Dictionary, null, null, null, _CoreStartupInfo);			
		}

		#endregion
		
		#region Count methods
			
		/// <summary>
		/// Count rows...
		/// </summary>
		public int CountAttributeRangeValues(FilterQueryBuilder fqb)
		{
			// Uses the builder's filter and parameters but ignores its row limit and ordering.
			return CountAttributeRangeValues(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
		}

		/// <summary>
		/// Count rows...
		/// </summary>
		public int CountAttributeRangeValues(string where)
		{
			return CountAttributeRangeValues(where, null, null);
		}

		/// <summary>
		/// Count rows...
		/// </summary>
		public int CountAttributeRangeValues(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			// -1 is only a placeholder; ExecuteScalar overwrites it, and the cast expects the int
			// that count(0) returns.
			int count = -1;
			LeegooBuilderProvider provider = DataRepository.Provider;

			using (TransactionManager tm = provider.CreateTransaction())
			{
				string filter = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);

				// For where "_main.X=@p1" this gives "select count(0) from (Select * from
				// dbo.<table> as _main Where _main.X=@p1) as _sq_". The _main alias lets filter
				// text refer to the table.
				string sql = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, filter);

				using (DbCommand dbCommand = tm.Database.GetSqlStringCommand(sql))
				{
					dbCommand.CommandTimeout = provider.DefaultCommandTimeout;

					// Parameters are assigned only when values are supplied, and the mapper must
					// then be non-null.
					if (parameterValues != null)
						parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());

					count = (int)tm.Database.ExecuteScalar(dbCommand);
				}
			}

			return count;
		}

		#endregion
		
	}
	
}
