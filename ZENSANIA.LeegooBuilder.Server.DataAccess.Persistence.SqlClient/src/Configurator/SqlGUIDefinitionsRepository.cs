using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator
{
	/// <summary>
	/// Encapsulates access to the GUIDefinitions structures
	/// </summary>
 	public class SqlGUIDefinitionsRepository : IGUIDefinitionsRepository, IBaseRepository
	{
		Hashtable h_tableGUIDefsDictionary;

		ICoreStartupInfo _CoreStartupInfo;

	    /// <summary>
        /// Load all GUIDefinitions
        /// </summary>
        /// <returns>Fills and returns a GUIDefinitions instance</returns>
        public GUIDefinitions LoadGUIDefinitions(global::System.Guid configuratorVersionID)
        {
    	        return LoadGUIDefinitions(configuratorVersionID, null);
    	}

    	/// <summary>
        /// Load all GUIDefinitions
        /// </summary>
        /// <returns>Fills and returns a GUIDefinitions instance</returns>
        public GUIDefinitions LoadGUIDefinitions(global::System.Guid configuratorVersionID, string language)
        {
    	        return LoadGUIDefinitions(configuratorVersionID, language, null);
    	}

    	/// <summary>
        /// Load all GUIDefinitions
        /// </summary>
        /// <returns>Fills and returns a GUIDefinitions instance</returns>
        public GUIDefinitions LoadGUIDefinitions(global::System.Guid configuratorVersionID, string language, string objectType)
        {
			SqlDatabase db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;

			// The language texts are grouped here by FO_GUIDEFS_ID before the tree is built,
			// because DoForAll looks each node up in this table. It is reset to null at the end of
			// the load, so DoForAll only works while a load is running. Two concurrent loads on
			// one instance would share this field.
			h_tableGUIDefsDictionary = new Hashtable();
			
			# region Create the SQL query
			using(DbCommand cmd_dict = db.GetSqlStringCommand(
			   		String.Format("Select * from dbo.FO_GUIDEFSDICTIONARY" + Environment.NewLine +
                                    "Where FO_GUIDEFS_ID in (SELECT FO_GUIDEFS_ID FROM dbo.FO_GUIDEFS" + Environment.NewLine +
                                    "Where FO_CONFIGURATOR_ID=@FO_CONFIGURATOR_ID){0}"
                                , String.IsNullOrEmpty(language) ? string.Empty : " AND SPRACHE=@SPRACHE")))
			{
				db.AddInParameter(cmd_dict, "@FO_CONFIGURATOR_ID", DbType.Guid,configuratorVersionID);
				if(!String.IsNullOrEmpty(language))
				{ 
				    db.AddInParameter(cmd_dict, "@SPRACHE", DbType.String, language);
				}
    			using(IDataReader reader_dict = db.ExecuteReader(cmd_dict))
    			using(var nullable_reader_dict = new Data.NullableReader.NullableDataReader(reader_dict))
    			{
    			    while (nullable_reader_dict.Read())
    			    {
    			        // Rows are grouped per FO_GUIDEFS_ID. The first row for an id creates the
    			        // list and later rows append to it. Because of this, an id with no texts
    			        // never gets a key.
    			        var guiDefinitionsDictionary = h_tableGUIDefsDictionary[nullable_reader_dict["FO_GUIDEFS_ID"]] as List<Core.Dictionary.GuidefsDictionaryEntry>;
    			        if (null == guiDefinitionsDictionary)
    			        {
    			            guiDefinitionsDictionary = new List<Core.Dictionary.GuidefsDictionaryEntry>();
    			            h_tableGUIDefsDictionary.Add(nullable_reader_dict["FO_GUIDEFS_ID"], guiDefinitionsDictionary);
    			        }

                        Core.Dictionary.GuidefsDictionaryEntry dictEntry = new Core.Dictionary.GuidefsDictionaryEntry();
    			        SqlClient.Dictionary.GuidefsDictionaryEntryHelper.FullMap(dictEntry, nullable_reader_dict);
    			        // AcceptChanges marks the freshly read entry as unchanged, so a later save
    			        // does not treat loaded texts as new.
    			        dictEntry.AcceptChanges();
                        guiDefinitionsDictionary.Add(dictEntry);
    			    }
    			}
			}

			// When objectType is null or empty, Format inserts nothing for the null argument, and
			// no OBJ_TYP filter is added.
			string where = String.Format(" Where {0}=@FO_CONFIGURATOR_ID{1}",
    			dbFieldNameConfiguratorVersionID,
    			String.IsNullOrEmpty(objectType) ? null : " AND OBJ_TYP=@OBJECTTYPE");
			
			// Ordering by parent and then by sequential number gives the tree builder the rows
			// grouped under each parent in their display order.
			string orderBy = String.Format(" Order By {0},{1}",dbFieldNameParent,dbFieldNameSequentialNumber);

			GUIDefinitions guiDefinitions;

			using(DbCommand cmd = db.GetSqlStringCommand("Select * from dbo." + dbTableName + where + orderBy))
			{
				db.AddInParameter(cmd, "@FO_CONFIGURATOR_ID", DbType.Guid,configuratorVersionID);
				if(!String.IsNullOrEmpty(objectType))
				{ 
				    db.AddInParameter(cmd, "@OBJECTTYPE", DbType.String, objectType);
				}
				
				#region Build the tree of all GUIDefinitions
				
				DataSet dataSet = db.ExecuteDataSet(cmd);
				DataTable table = dataSet.Tables[0];
				
				//Create an object of type GUIDefinitions

				guiDefinitions = new GUIDefinitions();

				// BeginInit and EndInit bracket the bulk creation of tree items. If the tree
				// builder throws, EndInit is not reached.
				guiDefinitions.BeginInit();

				// The builder links items through the primary-key and parent columns. DoForAll
				// runs for every row to map its fields and attach its texts.
				new TreeStructureCreator(dbFieldNamePrimaryKey, dbFieldNameParent)
				    .CreateAllTreeStructureItems<GUIDefinition>(guiDefinitions, table, DoForAll);

				guiDefinitions.EndInit();

				table.Dispose();
				dataSet.Dispose();

				
				#endregion 			

			}
			#endregion

			h_tableGUIDefsDictionary = null;
			return guiDefinitions;
		}

		/// <summary>
		/// Perform action "DoForAll"
		/// </summary>
		/// <param name="guiDef">The GUIDefinition object</param>
		/// <param name="dataRow">The data row of the GUIDefinition</param>
		void DoForAll(GUIDefinition guiDef,  DataRow dataRow)	
		{			
		    GUIDefinitionHelper.FullMap(guiDef, dataRow);
			guiDef.Dictionary = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.GuidefsDictionary();
		    // The lookup key is the mapped id of this item, so it must have the same type and
		    // value as the FO_GUIDEFS_ID read into the hashtable. If no entry is found, the item
		    // keeps an empty dictionary.
		    var entryList = h_tableGUIDefsDictionary[guiDef.ConfiguratorGUIDefinitionID] as List<Core.Dictionary.GuidefsDictionaryEntry>;
		    if (null != entryList)
		    {
                foreach (Core.Dictionary.GuidefsDictionaryEntry entry in entryList)
                {
                    guiDef.Dictionary.Add(entry);
                    // The back reference to the owning definition is set inside
                    // BeginUpdate/EndUpdate.
                    entry.BeginUpdate();
                    entry.GuiDefinition = guiDef;
                    entry.EndUpdate();
                }
            }
		}

		/// <summary>
        /// Loads a new GUIDefinition
        /// </summary>
        /// <returns>A newly created GUIDefinition instance</returns>
        public GUIDefinition NewGUIDefinition()
        {
		    // The new id comes from the database utilities repository. The record control fields
		    // then come from the startup info, which is only set by the constructor that takes it.
		    // With the parameterless constructor, _CoreStartupInfo is null here.
		    GUIDefinition guiDefinition = new GUIDefinition() { ConfiguratorGUIDefinitionID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid()} ;
            _CoreStartupInfo.AssignRecControlFields(guiDefinition);
		    return guiDefinition;
		}

		/// <summary>
        /// Constructor, Allow dependecy injection
        /// </summary>
        public SqlGUIDefinitionsRepository()
        {
        }

		/// <summary>
        /// Constructor, Allow dependecy injection
        /// </summary>
        public SqlGUIDefinitionsRepository(ICoreStartupInfo coreStartupInfo)
    	{
      	    _CoreStartupInfo = coreStartupInfo;
        }

		/// <summary>
		/// Returns Database Provider that current loaded instance has been loaded from
		/// </summary>
		public ILeegooBuilderProvider CurrentProvider
		{
			get {return DataRepository.Provider;}
		}
		
		/// <summary>
		/// Loads an instance of GUIDefinition from PrimaryKey
		/// </summary>
		/// <returns>May return null, if no entity with the primary key exists in the database.</returns>
		public GUIDefinition LoadByPrimaryKey(Guid primaryKeyValue)
		{
		    // LoadByPrimaryKey uses SingleOrDefault. It returns null when no row matches, and it
		    // throws if more than one row matches.
		    return SelectGUIDefinitions(
		        string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
		        null, new Data.PrimaryKeyParameterMapper(), new object[] {primaryKeyValue}, null).SingleOrDefault();
		}

        /// <summary>
        /// Loads a collection of GUIDefinition objects from the database.
        /// </summary>
        /// <param name="where"> Where clause statement </param>
        /// <param name="orderby"> OrderBy clause statement </param>
        /// <param name="doForAll">You may use this parameter for advanced scenarios, if you want to execute code AFTER a entity has been loaded</param>
        public TrackableCollection<GUIDefinition> SelectGUIDefinitions(string where, string orderby, Action<GUIDefinition> doForAll)
		{
		    return SelectGUIDefinitions(where, orderby, null, null, doForAll);
		}

		/// <summary>
		/// Loads an instance of GUIDefinition from PrimaryKey
		/// </summary>
		/// <returns>May return null, if no entity with the primary key exists in the database.</returns>
		public GUIDefinition LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
		{
		    return SelectGUIDefinitions(
		        string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
		        null, new Data.PrimaryKeyParameterMapper(), new object[] {primaryKeyValue}, null, isQueryControlFields).SingleOrDefault();
		}

        /// <summary>
        /// Loads a collection of GUIDefinition objects from the database.
        /// </summary>
        /// <param name="where"> Where clause statement </param>
        /// <param name="orderby"> OrderBy clause statement </param>
        /// <param name="doForAll">You may use this parameter for advanced scenarios, if you want to execute code AFTER a entity has been loaded</param>
        public TrackableCollection<GUIDefinition> SelectGUIDefinitions(string where, string orderby, Action<GUIDefinition> doForAll, bool isQueryControlFields)
		{
		    return SelectGUIDefinitions(where, orderby, null, null, doForAll, isQueryControlFields);
		}

		/// <summary>
		/// Loads a collection of GUIDefinition objects from the database.
		/// </summary>
		/// <param name="fqb">filter-query-builder in which all filters are defines, SQL-Clause is generated automacally</param>
		/// <param name="doForAll">You may use this parameter for advanced scenarios, if you want to execute code AFTER a entity has been loaded</param>
		public TrackableCollection<GUIDefinition> SelectGUIDefinitions(Data.FilterQueryBuilder fqb, Action<GUIDefinition> doForAll, bool isQueryControlFields)
		{
            // When the filter is unlimited, it is passed on as -1, which the query method reads as
            // "no Top clause".
            long maxRows = fqb.MaxRowNumberUnlimited ? -1    : (long)fqb.MaxRowNumber;
			return SelectGUIDefinitions(maxRows, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
		}

		/// <summary>
        /// Loads a collection of GUIDefinition objects from the database.
        /// </summary>
        /// <param name="where"> Where clause statement </param>
        /// <param name="orderby"> OrderBy clause statement </param>
        /// <param name="parameterMapper">parameter mapper</param>
        /// <param name="parameterValues">parameter values</param>
        /// <param name="doForAll">You may use this parameter for advanced scenarios, if you want to execute code AFTER a entity has been loaded</param>
        public TrackableCollection<GUIDefinition> SelectGUIDefinitions(string where, string orderby,
			Microsoft.Practices.EnterpriseLibrary.Data.IParameterMapper parameterMapper, object[] parameterValues, Action<GUIDefinition> doForAll, bool isQueryControlFields)
		{
		    return SelectGUIDefinitions(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}

		/// <summary>
		/// Loads a collection of GUIDefinition objects from the database.
		/// </summary>
		/// <param name="fqb">filter-query-builder in which all filters are defines, SQL-Clause is generated automacally</param>
		/// <param name="doForAll">You may use this parameter for advanced scenarios, if you want to execute code AFTER a entity has been loaded</param>
		public TrackableCollection<GUIDefinition> SelectGUIDefinitions(Data.FilterQueryBuilder fqb, Action<GUIDefinition> doForAll)
		{
            long maxRows = fqb.MaxRowNumberUnlimited ? -1 : (long)fqb.MaxRowNumber;
			return SelectGUIDefinitions(maxRows, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
		}

		/// <summary>
        /// Loads a collection of GUIDefinition objects from the database.
        /// </summary>
        /// <param name="where"> Where clause statement </param>
        /// <param name="orderby"> OrderBy clause statement </param>
        /// <param name="parameterMapper">parameter mapper</param>
        /// <param name="parameterValues">parameter values</param>
        /// <param name="doForAll">You may use this parameter for advanced scenarios, if you want to execute code AFTER a entity has been loaded</param>
        public TrackableCollection<GUIDefinition> SelectGUIDefinitions(string where, string orderby,
			Microsoft.Practices.EnterpriseLibrary.Data.IParameterMapper parameterMapper, object[] parameterValues, Action<GUIDefinition> doForAll)
		{
		    return SelectGUIDefinitions(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}

		/// <summary>
		/// Encapsulates actual query to the database underneath, for easy global replacing sql code.
		/// </summary>
		/// <param name="MaxRowNumber">MaxRowNumber to return (ignored in case of -1)</param>
		/// <param name="where">Where clause statement</param>
		/// <param name="orderby">OrderBy clause statement</param>
		/// <param name="parameterMapper">parameter mapper</param>
		/// <param name="parameterValues">parameter values</param>
		/// <param name="doForAll">You may use this parameter for advanced scenarios, if you want to execute code AFTER a entity has been loaded</param>
		/// <param name="isQueryControlFields">specify wheither extra sql-fields with modifier-username and creator-username shall be queried</param>
		/// <returns></returns>
		public TrackableCollection<GUIDefinition> SelectGUIDefinitions(long MaxRowNumber, string where, string orderby,
			Microsoft.Practices.EnterpriseLibrary.Data.IParameterMapper parameterMapper, object[] parameterValues, Action<GUIDefinition> doForAll, bool isQueryControlFields)
		{
		    // avoid simultaneously use of isQueryControlFields and possibly implicitely generated full-map-methods in ComplexPropertiesHelper-class, which is a partial DataTransferObject
		    IRowMapper<GUIDefinition> guiDefinitionMapper = isQueryControlFields ? GUIDefinitionHelper.GetFullMap1() : GUIDefinitionHelper.GetFullMap();
		    TrackableCollection<GUIDefinition> collection = new TrackableCollection<GUIDefinition>();

		    LeegooBuilderProvider provider = DataRepository.Provider;
		    using (TransactionManager tm = provider.CreateTransaction())
		    {

		        // An empty or null where or orderby leaves the clause out completely. Non-empty
		        // text is inserted into the SQL as it is given.
		        string strWhere = String.IsNullOrEmpty(where) ? string.Empty : String.Format(" Where {0}", where);
		        string strOrderBy = String.IsNullOrEmpty(orderby) ? string.Empty : String.Format(" Order By {0}", orderby);

		        // With control fields, the table is left-joined twice to SYS_BENUTZER, on CHG_USER
		        // and on REC_USER. Rows whose user is unknown still appear, with null names.
		        // MaxRowNumber is written in literally, so 50 gives "Select Top 50 ...".
		        string sqlCommand =
		            isQueryControlFields ? String.Format(
		                                       "Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName" + Environment.NewLine
		                                       +
		                                       "    \t\t   \t\t   from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER" + Environment.NewLine
		                                       +
		                                       "\t\t\t\t\t\tLeft Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
		                                       MaxRowNumber == -1 ? string.Empty : ("Top " + MaxRowNumber),
		                                       dbTableName, strWhere, strOrderBy) :
		            String.Format("Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? string.Empty : ("Top " + MaxRowNumber),
		                          dbTableName, strWhere, strOrderBy);

		        using (DbCommand dbCommand = tm.Database.GetSqlStringCommand(sqlCommand))
		        {
		            dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
		            if (null != parameterMapper)
		            {
		                // Null parameter values are turned into DBNull, because ADO.NET parameters
		                // do not accept null. A mapper given with a null parameterValues array
		                // throws here.
		                parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
		            }
		            using (var coll = new Data.NullableReader.NullableDataReader(tm.Database.ExecuteReader(dbCommand)))
		            {
		                while (coll.Read())
		                {
		                    GUIDefinition o = guiDefinitionMapper.MapRow(coll);
		                    if (null != doForAll)
		                    {
		                        // doForAll runs before AcceptChanges. Any change it makes to the
		                        // entity therefore counts as already saved.
		                        doForAll.Invoke(o);
		                    }
		                    o.AcceptChanges();
		                    collection.Add(o);
		                }
		            }
		        }
		    }
		    return collection;
		}

		/// <summary>
		/// Saving a single instance of GUIDefinition does nothing; always returns null
		/// </summary>
		public CoreErrorInfo Save(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.GUIDefinition gUIDefinition)
		{
		    // The try block is empty, so this overload always returns null and writes nothing.
		    CoreErrorInfo errorInfo = null;
		    try
		    {
		    }
		    catch (Exception ex)
		    {
		        errorInfo = new CoreErrorInfo(ex);
		    }
		    return errorInfo;
		}

		/// <summary>
		/// Example: save instances of Parent, update Root, insert Children
		///  Root              (unlocked)
		///   |-|- Parent      (exists in DB, unchanged)
		///   |   |-Child       (marked to be saved)
		///   |-|- Parent      (isUpdateRequired, 
		///   |   | -Child      (is not in collection)
		///   | -|- Parent      (unchanged)
		///   | -| -Child      (marked to be saved)
		///   |-|- Parent      (marked to be saved)
		///     |-|- Child
		///       | -Child
		///   |   | -Child
		///   |-|- Parent      (marked for delete)
		///   | -|- Child
		///   |  -| -Child
		///   |-|- Parent      (marked for delete)
		///   | -|- Child
		///   |   | -Child
		/// </summary>
		/// <param name="gUIDefinitions">The GUIDefinitions instance - used as root item - to save</param>
		public CoreErrorInfo Save(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.GUIDefinitions gUIDefinitions)
		{
		    CoreErrorInfo errorInfo = null;

		    using (var trm = DataRepository.Provider.CreateTransaction())
		    {
		        // The whole tree save shares one transaction. Any exception rolls back both passes
		        // and is returned as a CoreErrorInfo instead of being thrown.
		        trm.BeginTransaction();

		        try
		        {
		            Save(trm, gUIDefinitions);
		            trm.Commit();
		        }
		        catch (Exception ex)
		        {
		            trm.Rollback();
		            errorInfo = new CoreErrorInfo(ex);
		        }
		    }
		    return errorInfo;
		}

	    /// <summary>
        /// Save a given instance of GUIDefinitions to the database
        /// </summary>
        /// <remarks>Nested GUIDefinitions will only be saved as members of the given hierarchy, i.e. the root item and it's direct and indirect children
        ///  This feature may be used to save only parts of the object tree, i.e. in lazy load scenarios
        ///  Example: save instances of Parent, update Root, insert Children
        ///  Root              (unlocked)
        ///   |-|- Parent      (exists in DB, unchanged)
        ///   |   |-Child       (marked to be saved)
        ///   |-|- Parent      (isUpdateRequired, 
        ///   |   | -Child      (is not in collection)
        ///   | -|- Parent      (unchanged)
        ///   | -| -Child      (marked to be saved)
        ///   |-|- Parent      (marked to be saved)
        ///    |-|- Child
        ///       | -Child
        ///   |   | -Child
        ///   |-|- Parent      (marked for delete)
        ///   | -|- Child
        ///   |  -| -Child
        ///   |-|- Parent      (marked for delete)
        ///   | -|- Child
        ///   |   | -Child
        /// </remarks>
        /// <param name="gUIDefinitions">The GUIDefinition instance - used as root item - to save</param>
	    public void Save(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.TransactionManager trm, Core.Configurator.GUIDefinitions gUIDefinitions)
	    {
            var currNode = gUIDefinitions.Root.RootTreeItem;
	        // Changed and new items are written first, in depth-first order, so a parent row
	        // exists before any child that refers to it. Skip(1) leaves out the root tree item
	        // itself; only its direct and indirect children are saved.
	        DataHelper.Save(trm, currNode.DepthFirstEnumerator.Skip(1).Where(x => x.State() != Core.ObjectState.MarkedForDelete), null, (tm, p) => { }, p => { }, _CoreStartupInfo);
	        // Deleted items are written last and in reverse depth-first order, so children are
	        // removed before their parents. Any parent-key constraint between rows is then never
	        // violated during the delete pass.
	        DataHelper.Save(trm, currNode.DepthFirstEnumerator.Skip(1).Where(x => x.State() == Core.ObjectState.MarkedForDelete).Reverse(), null, (tm, p) => { }, p => { }, _CoreStartupInfo);
	    }

		/// <summary>
		/// Count number of GUIDefinition objects (SQL-COUNT) by Filter
		/// </summary>
		public int CountGUIDefinitions(Data.FilterQueryBuilder fqb)
		{
			return CountGUIDefinitions(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
		}

	    /// <summary>
        /// Count number of GUIDefinition objects (SQL-COUNT) by Filter
        /// </summary>
        public int CountGUIDefinitions(string where)
        {
    	    return CountGUIDefinitions(where, null, null);
        }

		/// <summary>
		/// Count number of GUIDefinition objects (SQL-COUNT)
		/// </summary>
		public int CountGUIDefinitions(string where,
			Microsoft.Practices.EnterpriseLibrary.Data.IParameterMapper parameterMapper, object[] parameterValues)
		{
			int nResult = -1;

			LeegooBuilderProvider provider = DataRepository.Provider;

			using(TransactionManager tm = provider.CreateTransaction())
			{
			string strWhere=String.IsNullOrEmpty(where) ? string.Empty : String.Format(" Where {0}",where);
			// Wrapping the filtered select in a derived table lets the where clause refer to the
			// table through the _main alias.
			string selectCount = String.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_",
			     dbTableName,strWhere);
			
			using(DbCommand dbCommand = tm.Database.GetSqlStringCommand(selectCount))
				{
                    dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
					// Parameters are assigned only when values are given. Values without a mapper
					// would throw here.
					if(null!=parameterValues) {
						parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
						}
					
					// count returns an int in SQL Server, so the cast holds. The initial -1 is
					// only a placeholder and is always overwritten when the query succeeds.
					nResult = (int) tm.Database.ExecuteScalar(dbCommand);
				}
			}
			return nResult;
		}

		private static string dbFieldNameParent = DataHelper.GetFieldName(typeof(GUIDefinition), "ParentGUIDefinitionID");
		private static string dbFieldNameConfiguratorVersionID = DataHelper.GetFieldName(typeof(GUIDefinition), "ConfiguratorVersionID");
		private static string dbFieldNameSequentialNumber = DataHelper.GetFieldName(typeof(GUIDefinition), "SequentialNumber");
		/// <summary>
		/// The table must have exactly one key property, because Single throws for zero or for
		/// several. That failure would occur when the type is first initialized.
		/// </summary>
		private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(GUIDefinition), DataHelper.KeyPropertiesCache(typeof(GUIDefinition)).Single().Name);
		private static string dbTableName = DataHelper.GetTableName(typeof(GUIDefinition));
    }
}
