/*
 * Loads configurator attribute groups from SQL Server, either as a full tree for one configurator
 * with its dictionary entries attached, or as flat filtered lists, and also counts and saves them.
 * The tree load runs in two steps that share the instance field h_tableAttrGroupDictionary. First
 * the dictionary rows are grouped by group ID into that field. Then the group rows are read in
 * sequential-number order and handed to TreeStructureCreator, whose per-row callback DoForAll maps
 * each group and attaches its cached entries. Every Select overload, and both the primary-key and
 * name lookups, end in the seven-argument SelectConfiguratorAttributeGroups, which builds the SQL,
 * binds parameters and maps rows.
 */
#region using...

using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;

using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

using Microsoft.Data.SqlClient;


using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary.BaseObjects;
#endregion

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator
{
	public class SqlConfiguratorAttributeGroupsRepository : ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.IConfiguratorAttributeGroupsRepository, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.IBaseRepository
	{
        /// <summary>
        /// Column and table names are resolved once, at type initialization, from the persistence
        /// mapping of ConfiguratorAttributeGroup rather than written as literals.
        /// </summary>
        private static string dbFieldNameConfiguratorID = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetFieldName(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup), "ConfiguratorID");
        private static string dbFieldNameParentAttributeGroupID = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetFieldName(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup), "ParentAttributeGroupID");
        private static string dbFieldNameSequentialNumber = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetFieldName(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup), "SequentialNumber");
        private static string dbFieldNameGroupName = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetFieldName(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup), "Name");
        /// <summary>
        /// Single() requires exactly one key property on ConfiguratorAttributeGroup; with none or
        /// several it throws, and type initialization of this class fails.
        /// </summary>
        private static string dbFieldNamePrimaryKey = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetFieldName(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup), ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.KeyPropertiesCache(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup)).Single().Name);
        private static string dbTableName = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetTableName(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup));

        /// <summary>
        /// Holds dictionary entry lists keyed by the raw FO_MERKMALGRP_ID reader value, for example
        /// one group with three dictionary rows maps to a list of three. It is filled and cleared
        /// inside LoadConfigurationAttributeGroupsTree and read only by DoForAll, which runs in
        /// between.
        /// </summary>
        private Hashtable h_tableAttrGroupDictionary;

        #region public methods
        /// <summary>
        /// Passing null for the language leaves the SPRACHE filter out of the query, so dictionary
        /// entries in every language are loaded.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroups Load(Guid ConfiguratorID)
        {
            return this.LoadConfigurationAttributeGroupsTree(ConfiguratorID, null);
        }

        /// <summary>
        /// A null or empty Language behaves exactly like the one-argument overload.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroups Load(Guid ConfiguratorID, string Language)
        {
            return this.LoadConfigurationAttributeGroupsTree(ConfiguratorID, Language);
        }
        #endregion

        private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroups LoadConfigurationAttributeGroupsTree(Guid ConfiguratorID, string Language)
        {
            // The cast throws InvalidCastException if the provider's current database is not an
            // Enterprise Library SqlDatabase.
            SqlDatabase db = (SqlDatabase)ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider.CurrentDatabase;


            // Selects the dictionary rows of all groups belonging to the configurator. The
            // language condition is appended only for a non-empty Language, so for "EN" the query
            // gains " AND SPRACHE=@SPRACHE", and for null it ends after the subquery.
            using (DbCommand dbc = db.GetSqlStringCommand(String.Format(@"Select * from dbo.FO_MERKMALGRPDICTIONARY
                                    Where FO_MERKMALGRP_ID in (SELECT FO_MERKMALGRP_ID FROM dbo.FO_MERKMALGRP
                                    Where FO_CONFIGURATORKP_ID=@FO_CONFIGURATORKP_ID){0}", 
                                    (String.IsNullOrEmpty(Language) ? String.Empty : String.Format(" AND SPRACHE=@SPRACHE"))))) {
                db.AddInParameter(dbc, "@FO_CONFIGURATORKP_ID", DbType.Guid, ConfiguratorID);
                // Uses the same test as the query text, so the @SPRACHE parameter exists exactly
                // when the query refers to it.
                if (!String.IsNullOrEmpty(Language))
                {
                    db.AddInParameter(dbc, "@SPRACHE", DbType.String, Language);
                }

                // A fresh table on every call, so entries from an earlier load are never attached
                // to this tree.
                h_tableAttrGroupDictionary = new Hashtable();

                using (IDataReader rdr = db.ExecuteReader(dbc))
                using (ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataReader ndr = new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataReader(rdr))
                {
                    while (ndr.Read())
                    {
                        // The Hashtable matches keys with Equals, so DoForAll only finds these
                        // lists when attrGroup.AttributeGroupID equals this reader value as an
                        // object.
                        List<ConfiguratorAttributeGroupDictionaryEntry> configuratorAttributeGroupDictionaryEntryList = h_tableAttrGroupDictionary[ndr["FO_MERKMALGRP_ID"]] as List<ConfiguratorAttributeGroupDictionaryEntry>;

                        // The first row of a group creates its list; later rows for the same group
                        // append to it.
                        if (configuratorAttributeGroupDictionaryEntryList == null)
                        {
                            configuratorAttributeGroupDictionaryEntryList = new List<ConfiguratorAttributeGroupDictionaryEntry>();
                            h_tableAttrGroupDictionary.Add(ndr["FO_MERKMALGRP_ID"], configuratorAttributeGroupDictionaryEntryList);
                        }

                        ConfiguratorAttributeGroupDictionaryEntry configuratorAttributeGroupDictionaryEntry = new ConfiguratorAttributeGroupDictionaryEntry();

                        ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.Dictionary.ConfiguratorAttributeGroupDictionaryEntryHelper.FullMap(configuratorAttributeGroupDictionaryEntry, ndr);

                        // Called after FullMap, so the mapped column values are accepted as the
                        // entry's loaded state before it is stored.
                        configuratorAttributeGroupDictionaryEntry.AcceptChanges();

                        configuratorAttributeGroupDictionaryEntryList.Add(configuratorAttributeGroupDictionaryEntry);
                    }
                }
            }

            // Reads every group of the configurator. Ordering by sequential number fixes the row
            // order of the DataTable passed to TreeStructureCreator.
            DbCommand dataTableCommand = db.GetSqlStringCommand(String.Format("Select * from dbo.{0} Where {1}=@FO_CONFIGURATORKP_ID Order By {2}", 
                dbTableName, dbFieldNameConfiguratorID, dbFieldNameSequentialNumber));

            db.AddInParameter(dataTableCommand, "@FO_CONFIGURATORKP_ID", DbType.Guid, ConfiguratorID);

            // ExecuteDataSet reads the whole result into memory; Tables[0] is its only result set.
            DataSet ds = db.ExecuteDataSet(dataTableCommand);

            DataTable dt = ds.Tables[0];

            ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroups configuratorAttributeGroups = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroups();

            // BeginInit and EndInit enclose the whole tree construction, so every group is created
            // and linked between the two calls.
            configuratorAttributeGroups.BeginInit();

            // TreeStructureCreator links rows by the primary key and ParentAttributeGroupID
            // columns and calls DoForAll once per created group with its row. DoForAll reads
            // h_tableAttrGroupDictionary, so the dictionary query above must run first.
            new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.TreeStructureCreator(dbFieldNamePrimaryKey, dbFieldNameParentAttributeGroupID).CreateAllTreeStructureItems(configuratorAttributeGroups, dt, (ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup x, DataRow y) => DoForAll(x, y));

            configuratorAttributeGroups.EndInit();
            dataTableCommand.Dispose();
            dt.Dispose();
            ds.Dispose();

            // Drops the cached entry lists once every group has taken its own, so the repository
            // keeps no reference to them between loads.
            this.h_tableAttrGroupDictionary = null;

            return configuratorAttributeGroups;
        }

        /// <summary>
        /// Maps one DataRow into a group, gives it a new dictionary and moves in the cached entries
        /// for its ID. A group with no dictionary rows still gets an empty dictionary, not null.
        /// </summary>
        private void DoForAll(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup attrGroup, DataRow dataRow)
        {
            ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.ConfiguratorAttributeGroupHelper.FullMap(attrGroup, dataRow);

            attrGroup.Dictionary = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary.ConfiguratorAttributeGroupDictionary();

            List<ConfiguratorAttributeGroupDictionaryEntry> configuratorAttributeGroupDictionaryEntryList = this.h_tableAttrGroupDictionary[attrGroup.AttributeGroupID] as List<ConfiguratorAttributeGroupDictionaryEntry>;

            if (configuratorAttributeGroupDictionaryEntryList != null)
            {
                foreach (ConfiguratorAttributeGroupDictionaryEntry configuratorAttributeGroupDictionaryEntry in configuratorAttributeGroupDictionaryEntryList)
                {
                    attrGroup.Dictionary.Add(configuratorAttributeGroupDictionaryEntry);

                    // Each entry is first added to the group's dictionary, then its back-reference
                    // to the group is set inside a BeginUpdate/EndUpdate pair.
                    configuratorAttributeGroupDictionaryEntry.BeginUpdate();

                    configuratorAttributeGroupDictionaryEntry.ConfiguratorAttributeGroup = attrGroup;

                    configuratorAttributeGroupDictionaryEntry.EndUpdate();
                }
            }
        }

        public IEnumerable<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup> LoadAttributeGroupsByName(String attributeGroupName)
        {
            return SelectConfiguratorAttributeGroups(String.Format("{0}=@p1", dbFieldNameGroupName), null, new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.OneParameterMapper(), new object[] { attributeGroupName }, null);
        }

        #region Constructors...

        /// <summary>
        /// Leaves _CoreStartupInfo null, and that null is what the transactional Save passes on to
        /// DataHelper.Save.
        /// </summary>
        public SqlConfiguratorAttributeGroupsRepository()
        {
        }

        public SqlConfiguratorAttributeGroupsRepository(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
        } 
        #endregion

        /// <summary>
        /// Set only by the constructor taking startup info and used only when saving.
        /// </summary>
        ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ICoreStartupInfo _CoreStartupInfo;
        /// <summary>
        /// Reads the static DataRepository.Provider on each access; the instance holds no provider
        /// of its own.
        /// </summary>
        public Core.ILeegooBuilderProvider CurrentProvider
        {
            get
            {
                return ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider;
            }
        }
        #region ILoadEntity Methods

        /// <summary>
        /// The key column is qualified with the table name. SingleOrDefault returns null when no
        /// row matches and throws if more than one does.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup LoadByPrimaryKey(global::System.Guid primaryKeyValue)
        {
            return SelectConfiguratorAttributeGroups(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
        }

        /// <summary>
        /// No parameter mapper or values, so the where text must not contain parameter
        /// placeholders.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.TrackableCollection<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup> SelectConfiguratorAttributeGroups(String where, String orderby, Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup> doForAll)
        {
            return this.SelectConfiguratorAttributeGroups(where, orderby, null, null, doForAll);
        }

        /// <summary>
        /// Same key lookup, but with isQueryControlFields true the query also joins the user names
        /// of creator and modifier.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields)
        {
            return SelectConfiguratorAttributeGroups(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new Persistence.Data.PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }

        public Core.TrackableCollection<Core.Configurator.ConfiguratorAttributeGroup> SelectConfiguratorAttributeGroups(string where, string orderby, Action<Core.Configurator.ConfiguratorAttributeGroup> doForAll, bool isQueryControlFields)
        {
            return this.SelectConfiguratorAttributeGroups(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// An unlimited builder maps to -1, which the core overload reads as "no Top clause".
        /// ParamsValue must be an object[] or null, or the cast throws.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.TrackableCollection<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup> SelectConfiguratorAttributeGroups(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.FilterQueryBuilder fqb, Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup> doForAll, bool isQueryControlFields)
        {
            long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;

            return this.SelectConfiguratorAttributeGroups(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// Fixes the row limit at -1, so every matching row is returned.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.TrackableCollection<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup> SelectConfiguratorAttributeGroups(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<Core.Configurator.ConfiguratorAttributeGroup> doForAll, bool isQueryControlFields)
        {
            return this.SelectConfiguratorAttributeGroups(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// Same as the three-argument builder overload, with control fields switched off.
        /// </summary>
        public Core.TrackableCollection<Core.Configurator.ConfiguratorAttributeGroup> SelectConfiguratorAttributeGroups(Persistence.Data.FilterQueryBuilder fqb, Action<Core.Configurator.ConfiguratorAttributeGroup> doForAll)
        {
            long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;

            return SelectConfiguratorAttributeGroups(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, false);
        }

        /// <summary>
        /// Funnels into the core overload with no row limit and no control fields.
        /// </summary>
        public Core.TrackableCollection<Core.Configurator.ConfiguratorAttributeGroup> SelectConfiguratorAttributeGroups(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<Core.Configurator.ConfiguratorAttributeGroup> doForAll)
        {
            return SelectConfiguratorAttributeGroups(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.TrackableCollection<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup> SelectConfiguratorAttributeGroups(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup> doForAll, bool isQueryControlFields)
        {
            // The query with control fields returns the extra columns ModifierName and
            // CreatorName, so it needs the mapper from GetFullMap1; the plain query uses
            // GetFullMap.
            IRowMapper<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup> map = isQueryControlFields ?
                ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.ConfiguratorAttributeGroupHelper.GetFullMap1() :
                ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.ConfiguratorAttributeGroupHelper.GetFullMap();
            ZENSANIA.LeegooBuilder.Server.DataAccess.Core.TrackableCollection<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup> _configuratorAttributeGroup = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.TrackableCollection<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup>();

            Persistence.Data.LeegooBuilderProvider _Provider = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider;

            // No BeginTransaction is called here; the transaction manager only supplies the
            // Database that runs the command.
            using (Persistence.Data.TransactionManager _TransactionManager = _Provider.CreateTransaction())
            {
                // Empty or null filters and orderings add nothing, so both parameters are
                // optional.
                string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);

                string orderByClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);

                // With MaxRowNumber 10, table T and where "X=@p1", the plain branch yields "Select
                // Top 10 * from dbo.T Where X=@p1". The control-field branch selects T.* and
                // left-joins SYS_BENUTZER twice, on CHG_USER and REC_USER, so groups without a
                // matching user still come back, with null names.
                string sql = isQueryControlFields
                    ? string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		   Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", (MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString()), dbTableName, whereClause, orderByClause)
                    : string.Format("Select {0} * from dbo.{1}{2}{3}", (MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString()), dbTableName, whereClause, orderByClause);

                using (DbCommand _dbCommand = _TransactionManager.Database.GetSqlStringCommand(sql))
                {
                    // The provider's default timeout replaces the ADO.NET default for this
                    // command.
                    _dbCommand.CommandTimeout = _Provider.DefaultCommandTimeout;
                    if (parameterMapper != null)
                    {
                        // Null values become DBNull.Value, which ADO.NET needs to send SQL NULL.
                        // Parameters are bound only when a mapper is given.
                        parameterMapper.AssignParameters(_dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }

                    using (ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataReader _idr = new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataReader(_TransactionManager.Database.ExecuteReader(_dbCommand)))
                    {
                        while (_idr.Read())
                        {
                            // Each row is mapped, passed to doForAll, then accepted. Accepting
                            // after the callback means changes made by doForAll also count as
                            // loaded state.
                            ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup o = map.MapRow(_idr);
                            if (doForAll != null) doForAll(o);
                            o.AcceptChanges();
                            _configuratorAttributeGroup.Add(o);
                        };
                    };
                }
            };
            return _configuratorAttributeGroup;
        }
        #endregion

        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo Save(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup configuratorAttributeGroup)
        {
            ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo coreErrorInfo = null;
            try
            {
            }
            catch (global::System.Exception ex)
            {
                coreErrorInfo = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo(ex);
            }

            return coreErrorInfo;
        }

        /// <summary>
        /// Runs the tree save in its own transaction: commits on success, rolls back on any
        /// exception. It returns null on success or a CoreErrorInfo wrapping the exception, so
        /// nothing is thrown to the caller.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo Save(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroups configuratorAttributeGroups)
        {

            ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo coreErrorInfo = null;

            using (ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.TransactionManager _TransactionManager = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider.CreateTransaction())
            {
                _TransactionManager.BeginTransaction();
                try
                {
                    this.Save(_TransactionManager, configuratorAttributeGroups);
                    _TransactionManager.Commit();
                }
                catch (Exception e)
                {
                    _TransactionManager.Rollback();
                    coreErrorInfo = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo(e);
                }
            }
            return coreErrorInfo;
        }


        /// <summary>
        /// Saves within the caller's transaction without committing; exceptions propagate so the
        /// caller can roll back. Skip(1) drops the first enumerated item, the root tree item
        /// itself. Non-deleted groups are written first, in depth-first order, then deleted groups
        /// in the reverse of that order.
        /// </summary>
        public void Save(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.TransactionManager trm, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroups configuratorAttributeGroups)
        {
            ZENSANIA.LeegooBuilder.Server.DataAccess.Core.TreeStructureItem<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup> rti = configuratorAttributeGroups.Root.RootTreeItem;

            // The null argument and the empty lambdas add no extra work before or after each item
            // is saved.
            ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.Save<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup>(trm, rti.DepthFirstEnumerator.Skip(1).Where(x => x.State() != ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ObjectState.Deleted), null, (tm, p) => { }, p => { }, _CoreStartupInfo);
            ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.Save<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup>(trm, rti.DepthFirstEnumerator.Skip(1).Where(x => x.State() == ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ObjectState.Deleted).Reverse(), null, (tm, p) => { }, p => { }, _CoreStartupInfo);
        }

        /// <summary>
        /// Counts with the builder's filter and parameters; any row limit in the builder is
        /// ignored.
        /// </summary>
        public int CountConfiguratorAttributeGroups(Persistence.Data.FilterQueryBuilder fqb)
        {
            return CountConfiguratorAttributeGroups(fqb.WhereClause, fqb.ParamsMapper, (object[])fqb.ParamsValue);
        }

        /// <summary>
        /// No parameters are bound, so the where text must not contain placeholders.
        /// </summary>
        public int CountConfiguratorAttributeGroups(string where)
        {
            return CountConfiguratorAttributeGroups(where, null, null);
        }

        public int CountConfiguratorAttributeGroups(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            int totalRecords = -1;

            Persistence.Data.LeegooBuilderProvider _Provider = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider;

            using (Persistence.Data.TransactionManager _TransactionManager = _Provider.CreateTransaction())
            {

                string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);

                string sql = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);

                using (DbCommand _dbCommand = _TransactionManager.Database.GetSqlStringCommand(sql))
                {
                    _dbCommand.CommandTimeout = _Provider.DefaultCommandTimeout;
                    // Parameters are bound whenever values are given, and the mapper is then used
                    // to assign them, with nulls converted to DBNull.Value.
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(_dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }

                    // COUNT returns a SQL int, which ExecuteScalar boxes as Int32, so the direct
                    // cast holds.
                    totalRecords = (int)(_TransactionManager.Database.ExecuteScalar(_dbCommand));

                };
            };

            return totalRecords;
        }
	}
}
