/*
 * Loads configurator rule headers from SQL Server together with their condition attributes,
 * condition values, attribute assignments with text dictionary entries, and structure item
 * assignments, and saves and counts headers. Load first runs five child queries that share one
 * header filter and groups their rows into hashtables by parent key. It then selects the headers
 * and passes DoForAll as the per-row callback, which takes each header's children from those
 * hashtables, sorts them and sets back-references. The hashtables are instance fields shared by
 * Load and DoForAll, so concurrent Load calls on one instance would overwrite each other's tables.
 * All SelectRuleHeaders overloads end in the seven-argument one, which builds the SELECT text,
 * binds parameters and maps rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.RowMapper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.Dictionary;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.Logic
{
	public class SqlRuleHeadersRepository : IRuleHeadersRepository, IBaseRepository
    {
		/// <summary>
		/// Set from the provider default in OnCreated and used only by Load's five child queries;
		/// SelectRuleHeaders and CountRuleHeaders read DefaultCommandTimeout from the provider
		/// directly.
		/// </summary>
		private int CommandTimeout;
		
		#region Query Methods

		
		/// <summary>
		/// Each table maps a boxed FO_MERKMALLOGKP_ID (the header's logic key) to a list of child
		/// entities in database order; Load fills them and DoForAll reads them by
		/// ruleHeader.LogicID.
		/// </summary>
		Hashtable h_tableCondAttrs;
		Hashtable h_tableCondValues;
		Hashtable h_tableAttrAssign;
		Hashtable h_tableItemAssign;
		/// <summary>
		/// Keyed by the raw FO_MERKMALLOGAT_ID reader value rather than by header, and looked up
		/// through each attribute assignment's LogicAttributeAssignmentsID; Load does not set it
		/// back to null, so it stays referenced after Load returns.
		/// </summary>
		Hashtable h_tableConfiguratorTextAttributeDictionary;
		
		/// <summary>
		/// Child rows must be loaded before the headers, because SelectRuleHeaders calls DoForAll
		/// on every header row and DoForAll looks its children up in the hashtables filled here.
		/// </summary>
		public RuleHeaders Load(global::System.Guid configuratorID, string version, RuleHeaderLogicType? ruleHeaderLogicType = null)
		{
            var dbs= (SqlDatabase)DataRepository.Provider.CurrentDatabase;
            // All five child queries reuse this subselect of the configurator's header keys;
            // string.Format prints null as empty, so without a logic type the TKZ condition is
            // simply absent.
            var wherefiltertext = string.Format("Where FO_MERKMALLOGKP_ID in (SELECT FO_MERKMALLOGKP_ID FROM dbo.FO_MERKMALLOGKP Where FO_CONFIGURATORKP_ID=@FO_CONFIGURATORKP_ID{0})", ruleHeaderLogicType.HasValue ? " AND TKZ=@TKZ" : null);
            string tkz = null;
            if (ruleHeaderLogicType.HasValue)
            {
              // The logic type's numeric value becomes a one-character code, e.g. an enum value of
              // 65 gives "A", which is compared with the TKZ column.
              tkz = new string((char)ruleHeaderLogicType.Value, 1);
            }
            h_tableCondAttrs = new Hashtable();
            using (DbCommand dbCommand = dbs.GetSqlStringCommand("Select * from dbo.FO_MERKMALLOGBM " + wherefiltertext))
            {
                dbCommand.CommandTimeout = CommandTimeout;
                dbs.AddInParameter(dbCommand, "@FO_CONFIGURATORKP_ID", DbType.Guid, configuratorID);
                // @TKZ is added only when the filter text contains it, keeping the command's
                // parameters matched to its placeholders.
                if (tkz!=null)
                {
                    dbs.AddInParameter(dbCommand, "@TKZ", DbType.String, tkz);
                }
                using (var reader = new NullableDataReader(dbs.ExecuteReader(dbCommand)))
                {
                    while (reader.Read())
                    {
                        // The first row for a header creates its list and later rows append to it;
                        // lookup and Add use the same cast so both see the same boxed key.
                        var objs = h_tableCondAttrs[(global::System.Guid?)reader["FO_MERKMALLOGKP_ID"]] as List<RuleConditionAttribute>;
                        if (objs == null)
                        {
                            objs = new List<RuleConditionAttribute>();
                            h_tableCondAttrs.Add((global::System.Guid?)reader["FO_MERKMALLOGKP_ID"], objs);
                        }
                        var entity = new RuleConditionAttribute();
                        RuleConditionAttributeHelper.FullMap(entity, reader);
                        // Each child is marked accepted right after mapping, so it starts without
                        // pending changes.
                        entity.AcceptChanges();
                        objs.Add(entity);
                    }
                }
            }
            h_tableCondValues = new Hashtable();
            using (DbCommand dbCommand = dbs.GetSqlStringCommand("Select * from dbo.FO_MERKMALLOGBT " + wherefiltertext))
            {
                dbCommand.CommandTimeout = CommandTimeout;
                dbs.AddInParameter(dbCommand, "@FO_CONFIGURATORKP_ID", DbType.Guid, configuratorID);
                if (tkz != null)
                {
                    dbs.AddInParameter(dbCommand, "@TKZ", DbType.String, tkz);
                }
                using (var reader = new NullableDataReader(dbs.ExecuteReader(dbCommand)))
                {
                    while (reader.Read())
                    {
                        var objs = h_tableCondValues[(global::System.Guid?)reader["FO_MERKMALLOGKP_ID"]] as List<RuleConditionValue>;
                        if (objs == null)
                        {
                            objs = new List<RuleConditionValue>();
                            h_tableCondValues.Add((global::System.Guid?)reader["FO_MERKMALLOGKP_ID"], objs);
                        }
                        var entity = new RuleConditionValue();
                        RuleConditionValueHelper.FullMap(entity, reader);
                        entity.AcceptChanges();
                        objs.Add(entity);
                    }
                }
            }
            h_tableAttrAssign = new Hashtable();
            using (DbCommand dbCommand = dbs.GetSqlStringCommand("Select * from dbo.FO_MERKMALLOGAT " + wherefiltertext))
            {
                dbCommand.CommandTimeout = CommandTimeout;
                dbs.AddInParameter(dbCommand, "@FO_CONFIGURATORKP_ID", DbType.Guid, configuratorID);
                if (tkz != null)
                {
                    dbs.AddInParameter(dbCommand, "@TKZ", DbType.String, tkz);
                }
                using (var reader = new NullableDataReader(dbs.ExecuteReader(dbCommand)))
                {
                    while (reader.Read())
                    {
                        var objs = h_tableAttrAssign[(global::System.Guid?)reader["FO_MERKMALLOGKP_ID"]] as List<AttributeRuleAssignment>;
                        if (objs == null)
                        {
                            objs = new List<AttributeRuleAssignment>();
                            h_tableAttrAssign.Add((global::System.Guid?)reader["FO_MERKMALLOGKP_ID"], objs);
                        }
                        var entity = new AttributeRuleAssignment();
                        AttributeRuleAssignmentHelper.FullMap(entity, reader);
                        entity.AcceptChanges();
                        objs.Add(entity);
                    }
                }
            }

            h_tableItemAssign = new Hashtable();
            using (DbCommand dbCommand = dbs.GetSqlStringCommand("Select * from dbo.FO_AUSWAHLLOGAT " + wherefiltertext))
            {
                dbCommand.CommandTimeout = CommandTimeout;
                dbs.AddInParameter(dbCommand, "@FO_CONFIGURATORKP_ID", DbType.Guid, configuratorID);
                if (tkz != null)
                {
                    dbs.AddInParameter(dbCommand, "@TKZ", DbType.String, tkz);
                }
                using (var reader = new NullableDataReader(dbs.ExecuteReader(dbCommand)))
                {
                    while (reader.Read())
                    {
                        var objs = h_tableItemAssign[(global::System.Guid?)reader["FO_MERKMALLOGKP_ID"]] as List<StructureItemRuleAssignment>;
                        if (objs == null)
                        {
                            objs = new List<StructureItemRuleAssignment>();
                            h_tableItemAssign.Add((global::System.Guid?)reader["FO_MERKMALLOGKP_ID"], objs);
                        }
                        var entity = new StructureItemRuleAssignment();
                        StructureItemRuleAssignmentHelper.FullMap(entity, reader);
                        entity.AcceptChanges();
                        objs.Add(entity);
                    }
                }
            }
            h_tableConfiguratorTextAttributeDictionary = new Hashtable();
            // Selects dictionary entries whose attribute assignment belongs to one of the filtered
            // headers, by nesting the shared filter inside a second subselect; it therefore needs
            // the same two parameters.
            using (DbCommand dbCommand = dbs.GetSqlStringCommand("Select * from dbo.FO_TEXTMERKMALDICTIONARY where FO_MERKMALLOGAT_ID in (select FO_MERKMALLOGAT_ID from FO_MERKMALLOGAT " + wherefiltertext + ")"))
            {
                dbCommand.CommandTimeout = CommandTimeout;
                dbs.AddInParameter(dbCommand, "@FO_CONFIGURATORKP_ID", DbType.Guid, configuratorID);
                if (tkz != null)
                {
                    dbs.AddInParameter(dbCommand, "@TKZ", DbType.String, tkz);
                }
                using (var reader = new NullableDataReader(dbs.ExecuteReader(dbCommand)))
                {
                    while (reader.Read())
                    {
                        var entities = h_tableConfiguratorTextAttributeDictionary[reader["FO_MERKMALLOGAT_ID"]] as List<ConfiguratorTextAttributeDictionaryEntry>;
                        if (entities == null)
                        {
                            entities = new List<ConfiguratorTextAttributeDictionaryEntry>();
                            h_tableConfiguratorTextAttributeDictionary.Add(reader["FO_MERKMALLOGAT_ID"], entities);
                        }
                        var entity = new ConfiguratorTextAttributeDictionaryEntry();
                        ConfiguratorTextAttributeDictionaryEntryHelper.FullMap(entity, reader);
                        entity.AcceptChanges();
                        entities.Add(entity);
                    }
                }
            }

            // Four cases: an empty version skips the GUEVON/GUEBIS range, and a logic type adds
            // the type condition; the mapper's parameter count matches the value array. Example:
            // version "x" with no logic type gives "ID=@p1 AND @p2 BETWEEN GUEVON AND GUEBIS" with
            // values {configuratorID, "x"}.
            var result = string.IsNullOrEmpty(version)
                                ? ruleHeaderLogicType.HasValue
                                        ? SelectRuleHeaders(string.Format("{0}=@p1 AND {1}=@p2", dbFieldNameConfiguratorID, dbFieldNameLogicType), null, new TwoParameterMapper(), new object[] {configuratorID, tkz}, x => DoForAll(x))
                                        : SelectRuleHeaders(string.Format("{0}=@p1", dbFieldNameConfiguratorID), null, new OneParameterMapper(), new object[] {configuratorID}, x => DoForAll(x))
                                : ruleHeaderLogicType.HasValue
                                        ? SelectRuleHeaders(string.Format("{0}=@p1 AND {1}=@p2 AND @p3 BETWEEN GUEVON AND GUEBIS", dbFieldNameConfiguratorID, dbFieldNameLogicType), null, new ThreeParameterMapper(), new object[] {configuratorID, tkz, version}, x => DoForAll(x))
                                        : SelectRuleHeaders(string.Format("{0}=@p1 AND @p2 BETWEEN GUEVON AND GUEBIS", dbFieldNameConfiguratorID), null, new TwoParameterMapper(), new object[] {configuratorID, version}, x => DoForAll(x));
            // DoForAll has already run for every header by this point, so the grouped lists are no
            // longer needed.
            h_tableCondAttrs = null;
            h_tableCondValues = null;
            h_tableAttrAssign = null;
            h_tableItemAssign = null;
            return result;
        }
		
		/// <summary>
		/// Gives each header fresh child collections, empty when the hashtable has no entry for its
		/// LogicID, since the Hashtable indexer returns null for a missing key. Only valid while
		/// Load's hashtables are populated; with them null the lookups throw
		/// NullReferenceException.
		/// </summary>
		private void DoForAll(RuleHeader ruleHeader)
		{
			ruleHeader.RuleConditionAttributes = new RuleConditionAttributes();
			var conditionAttributes = h_tableCondAttrs[ruleHeader.LogicID] as List<RuleConditionAttribute>;
			if (conditionAttributes != null)
			{
				// Children are added in sorted order (conditions by ConditionNumber, values by
				// RuleNumber then ConditionNumber), and each child's RuleHeader is pointed back at
				// the header.
				foreach(var condo in conditionAttributes.OrderBy(x=>x.ConditionNumber))
				{
					ruleHeader.RuleConditionAttributes.Add(condo);
					condo.RuleHeader = ruleHeader;
				}
			}
			ruleHeader.RuleConditionValues = new RuleConditionValues();
			var conditionValues = h_tableCondValues[ruleHeader.LogicID] as List<RuleConditionValue>;
			if (conditionValues != null)
			{
				foreach(var condo in conditionValues.OrderBy(x=>x.RuleNumber).ThenBy(y=>y.ConditionNumber))
				{
					ruleHeader.RuleConditionValues.Add(condo);
					condo.RuleHeader = ruleHeader;
				}
			}
			ruleHeader.AttributeRuleAssignments = new AttributeRuleAssignments();
			var attributeAssignments = h_tableAttrAssign[ruleHeader.LogicID] as List<AttributeRuleAssignment>;
			if (attributeAssignments != null)
			{
				foreach (var assi in attributeAssignments.OrderBy(x=>x.RuleNumber))
				{
					ruleHeader.AttributeRuleAssignments.Add(assi);
					assi.RuleHeader = ruleHeader;
					// Each attribute assignment gets its own dictionary, filled from entries
					// grouped under its LogicAttributeAssignmentsID and ordered by RuleNumber.
					assi.TextAttributeDictionary = new ConfiguratorTextAttributeDictionary();
					var entries = h_tableConfiguratorTextAttributeDictionary[assi.LogicAttributeAssignmentsID] as List<ConfiguratorTextAttributeDictionaryEntry>;
					if (entries!=null)
					{
						foreach (var entry in entries.OrderBy(x=>x.RuleNumber))
						{
							assi.TextAttributeDictionary.Add(entry);
							entry.BeginUpdate();
							entry.AttributeRuleAssignment = assi;
							entry.EndUpdate();
						}
					}
				}
			}
			ruleHeader.StructureItemRuleAssignments = new StructureItemRuleAssignments();
			var itemAssignments = h_tableItemAssign[ruleHeader.LogicID] as List<StructureItemRuleAssignment>;
			if (itemAssignments != null)
			{
				foreach (var assi in itemAssignments.OrderBy(x => x.RuleNumber))
				{
					ruleHeader.StructureItemRuleAssignments.Add(assi);
					assi.RuleHeader = ruleHeader;
				}
			}
		}
		
		/// <summary>
		/// Returns the first header for the configurator and master structure item whose
		/// GUEVON..GUEBIS range contains the version, or null; no children are attached because no
		/// callback is passed. A null version becomes DBNull, and BETWEEN with NULL matches no row,
		/// so the result is then null.
		/// </summary>
		public RuleHeader LoadElementRuleHeader(Guid configuratorID, string version, Guid masterStructureItemID)
		{
			 return SelectRuleHeaders(string.Format("{0}=@p1 AND {1} = @p2 AND @p3 BETWEEN GUEVON AND GUEBIS", dbFieldNameConfiguratorID, dbFieldNameMasterStructureItemID), null, new ThreeParameterMapper(), new object[] {configuratorID, masterStructureItemID, version}, null).FirstOrDefault();
		}


    #endregion

        /// <summary>
        /// Leaves _CoreStartupInfo null, and that null is what the Save methods pass on to
        /// DataHelper.Save.
        /// </summary>
        public SqlRuleHeadersRepository()
        {
            OnCreated();
        }
        
        private void OnCreated()
        {
            CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
        }

        private ICoreStartupInfo _CoreStartupInfo;

        public SqlRuleHeadersRepository(ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
            OnCreated();
        }
        
        public ILeegooBuilderProvider CurrentProvider
        {
            get { return DataRepository.Provider; }
        }

        /// <summary>
        /// The key column is qualified with the table name so the condition still refers to the
        /// header table when the query joins the user table. SingleOrDefault returns null for no
        /// row and throws if more than one row matches.
        /// </summary>
        public RuleHeader LoadByPrimaryKey(global::System.Guid primaryKeyValue)
        {
            return SelectRuleHeaders(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
        }

        public RuleHeaders SelectRuleHeaders(string where, string orderby, Action<RuleHeader> doForAll)
        {
            return this.SelectRuleHeaders(where, orderby, null, null, doForAll);
        }

        public RuleHeader LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields)
        {
            return SelectRuleHeaders(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue },null, isQueryControlFields).SingleOrDefault();
        }

        public RuleHeaders SelectRuleHeaders(string where, string orderby, Action<RuleHeader> doForAll, bool isQueryControlFields)
        {
            return this.SelectRuleHeaders(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        public RuleHeaders SelectRuleHeaders(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.FilterQueryBuilder fqb, Action<RuleHeader> doForAll, bool isQueryControlFields)
        {
            // -1 is the marker for no row limit; the central overload then leaves out TOP.
            long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return this.SelectRuleHeaders(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        public RuleHeaders SelectRuleHeaders(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<RuleHeader> doForAll, bool isQueryControlFields)
        {
            return this.SelectRuleHeaders(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public RuleHeaders SelectRuleHeaders(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.FilterQueryBuilder fqb, Action<RuleHeader> doForAll)
        {
            long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return this.SelectRuleHeaders(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        public RuleHeaders SelectRuleHeaders(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<RuleHeader> doForAll)
        {
            return this.SelectRuleHeaders(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        /// <summary>
        /// Central select: chooses the plain or control-field row mapper, builds the SQL, binds
        /// parameters and maps each row. The transaction manager only supplies the Database; no
        /// transaction is begun here.
        /// </summary>
        public RuleHeaders SelectRuleHeaders(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<RuleHeader> doForAll, bool isQueryControlFields)
        {
            var rowMapper = isQueryControlFields ? RuleHeaderHelper.GetFullMap1() : RuleHeaderHelper.GetFullMap();
            var entities = new RuleHeaders();
            var db = DataRepository.Provider;
            using (var tm = db.CreateTransaction())
            {
                // Empty or null where and orderby strings drop their clauses entirely; otherwise
                // they are inserted verbatim.
                var whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                var orderClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
                // With control fields, left joins to SYS_BENUTZER add creator and modifier names
                // and still return headers with no matching user, the names then being null.
                // Example: MaxRowNumber 10 gives "Select Top 10 ..."; -1 gives no TOP.
                var sqlCommand = isQueryControlFields
									? string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", MaxRowNumber == -1 ? string.Empty : "Top "+MaxRowNumber.ToString(), dbTableName, whereClause, orderClause)
									: string.Format(@"Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? string.Empty : "Top "+MaxRowNumber.ToString(), dbTableName, whereClause, orderClause);
                using (var dbCommand = tm.Database.GetSqlStringCommand(sqlCommand))
                {
                    dbCommand.CommandTimeout = db.DefaultCommandTimeout;
                    if (parameterMapper != null)
                    {
                        // Null values become DBNull.Value before binding. When a mapper is given,
                        // parameterValues must not be null or Select throws; with no mapper, no
                        // parameters are bound and the where text must contain no placeholders.
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }                
                    using (var reader = new NullableDataReader(tm.Database.ExecuteReader(dbCommand)))
                    {
                        while (reader.Read())
                        {
                            var entity = rowMapper.MapRow(reader);
                            if (doForAll != null)
                            {
                                // The callback runs before AcceptChanges, so any children it
                                // attaches are accepted along with the header.
                                doForAll(entity);
                            }
                            entity.AcceptChanges();
                            entities.Add(entity);
                        }
                    }
                }
            }
            return entities;
        }

        public CoreErrorInfo Save(RuleHeader ruleHeader)
        {
            var list = new List<RuleHeader>();

            list.Add(ruleHeader);

            return Save(list);
        }

        /// <summary>
        /// Runs the whole list in one transaction and returns null on success. On any exception it
        /// rolls back and returns the error wrapped in CoreErrorInfo instead of throwing.
        /// </summary>
        public CoreErrorInfo Save(IList<RuleHeader> ruleHeaders)
        {
            CoreErrorInfo error = null;

            using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
            {
                trm.BeginTransaction();

                try
                {
                    Save(trm, ruleHeaders);
                    trm.Commit();
                }
                catch (Exception exception)
                {
                    trm.Rollback();
                    error = new CoreErrorInfo(exception);
                }
            }

            return error; 
        }

        /// <summary>
        /// Transaction-scoped variants let a caller include headers in a larger transaction that it
        /// commits or rolls back itself.
        /// </summary>
        internal void Save(TransactionManager trm, RuleHeader ruleHeader)
        {
            var list = new List<RuleHeader>();

            list.Add(ruleHeader);

            Save(trm, list);
        }

        internal void Save(TransactionManager trm, IList<RuleHeader> ruleHeaders)
        {
            // Delegates to DataHelper.Save with empty callbacks, so no related data is saved
            // before or after the headers here.
            DataHelper.Save(trm, ruleHeaders, (tm, p) => { }, (tm, p) => { }, p => { }, _CoreStartupInfo);
        }

        public int CountRuleHeaders(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.FilterQueryBuilder fqb)
        {
            return CountRuleHeaders(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        public int CountRuleHeaders(string where)
        {
            return this.CountRuleHeaders(where, null, null);
        }

        /// <summary>
        /// Wraps the filtered select in a subquery and counts its rows. parameterMapper must be
        /// non-null whenever parameterValues is, because the check below looks only at the values.
        /// </summary>
        public int CountRuleHeaders(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            var result = -1;
            var db = DataRepository.Provider;
            using (var tm = db.CreateTransaction())
            {
                var whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                var sqlCommand = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);
                using (var dbCommand = tm.Database.GetSqlStringCommand(sqlCommand))
                {
                    dbCommand.CommandTimeout = db.DefaultCommandTimeout;
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }                    
                    // COUNT returns an SQL int, so the scalar unboxes directly to int; result's
                    // initial -1 is always replaced when the query succeeds.
                    result = (int)tm.Database.ExecuteScalar(dbCommand);
                }
            }
            return result;
        }

        /// <summary>
        /// Column and table names are resolved once, at type initialization, from RuleHeader's
        /// mapping metadata. The primary key line requires exactly one key property, otherwise
        /// Single throws and the type cannot initialize.
        /// </summary>
        private static string dbFieldNameConfiguratorID         = DataHelper.GetFieldName(typeof(RuleHeader), "ConfiguratorID");
        private static string dbFieldNameMasterStructureItemID  = DataHelper.GetFieldName(typeof(RuleHeader), "MasterStructureItemID");
        private static string dbFieldNameLogicType              = DataHelper.GetFieldName(typeof(RuleHeader), "LogicType");
        private static string dbTableName                       = DataHelper.GetTableName(typeof(RuleHeader));
        private static string dbFieldNamePrimaryKey             = DataHelper.GetFieldName(typeof(RuleHeader), DataHelper.KeyPropertiesCache(typeof(RuleHeader)).Single().Name);
	}
}
