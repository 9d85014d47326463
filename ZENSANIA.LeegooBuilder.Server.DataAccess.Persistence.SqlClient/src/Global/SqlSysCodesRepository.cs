/*
 * Reads and writes rows of the system-code table. Each row becomes a SysCodeItem, and the items
 * are grouped by code into SysCodeItemDataGroup objects keyed by language. Every read ends in one
 * SelectSysCodes overload, which builds SQL text from optional where, order-by and row-limit
 * pieces, binds values through a parameter mapper and calls AcceptChanges on each mapped item.
 * Writes go through DataHelper.Save on a transaction manager, and AfterSave adds follow-up
 * statements for deleted codes and for the data groups "SPRACHESYS", "MENGENEINHEIT",
 * "MENGENEINHEIT2", "WAEHRUNG" and "TEXTBAUSTEINART". Several paths dereference the
 * ICoreStartupInfo given to the second constructor, which the parameterless constructor leaves
 * null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Global
{
    public class SqlSysCodesRepository : ISysCodesRepository
    {
	    /// <summary>
	    /// Set only by the second constructor. It is passed on to the mapping and data-group
	    /// repositories and read for the login language and user id in NewSysCodeItemDataGroup and
	    /// AfterSave.
	    /// </summary>
	    private ICoreStartupInfo _CoreStartupInfo;

        public SysCodes LoadSysCodes(string dataGroup, string language)
        {
            string sqlWhere = string.IsNullOrEmpty(language) ? string.Format("{0}=@p1", dbFieldNameDataGroup) : string.Format("{0}=@p1 and {1}=@p2", dbFieldNameDataGroup, dbFieldNameLanguage);
            return SelectSysCodes(sqlWhere, null, new TwoParameterMapper(), new object[] { dataGroup, language }, null);
        }

        /// <summary>
        /// Reads every row of the table with no filter, no order and no row limit.
        /// </summary>
        public SysCodes LoadSysCodes()
        {
            return SelectSysCodes(null, null, null);
        }

        /// <summary>
        /// Returns all codes of one language, sorted by data group and then by sequential number.
        /// </summary>
        public SysCodes LoadSysCodes(string language)
        {
            string sqlWhere = string.Format("{0}=@p1", dbFieldNameLanguage);
            string orderBy = string.Format("{0}, {1}", dbFieldNameDataGroup, dbFieldNameSequentialNumber);
            return SelectSysCodes(sqlWhere, orderBy, new OneParameterMapper(), new Object[] { language }, null);
        }

        /// <summary>
        /// Loads every language of one data group, sorted by language and then sequential number.
        /// Rows with the same code are folded into one SysCodeItemDataGroup whose DicOfSysCodes
        /// maps language to item, and each group also gets its matching "BUSIFIELD" mapping.
        /// </summary>
        public SysCodesDataGroup LoadSysCodesByDataGroup(string dataGroup)
        {
            var sqlMappingDatagroupsRepository = new SqlMappingDatagroupsRepository(_CoreStartupInfo);
            // The mappings are read once up front, so the per-code lookup below runs in memory
            // rather than as one query per code.
            var mapsDG = sqlMappingDatagroupsRepository.GetMappingDatagroups();

            var sysCodeItems = SelectSysCodes(string.Format("{0}=@p1", dbFieldNameDataGroup), string.Format("{0},{1}", dbFieldNameLanguage, dbFieldNameSequentialNumber), new OneParameterMapper(), new object[] { dataGroup }, null);
            // Distinct on the anonymous (DataGroup, Code) pair compares by value, so each code
            // yields one group. Example: rows (1, de-DE), (1, en-US), (2, de-DE) give groups 1 and
            // 2, and group 1 later holds two items. SingleOrDefault throws if two mappings match
            // the same data group, code and "BUSIFIELD".
            var sysCodeItemDataGroupDictionary = sysCodeItems.Select(x => new {DataGroup = x.DataGroup, Code = x.Code}).Distinct().Select(x =>
            {
                return new SysCodeItemDataGroup
                {
                    DataGroup = x.DataGroup,
                    Code = x.Code,
                    BusiFieldMappingDataGroup = mapsDG.SingleOrDefault(xx => xx.DataGroup == x.DataGroup && xx.Code == x.Code && xx.RefDataGroup == "BUSIFIELD")
                };
            }).ToDictionary(x => x.Code);
            // The indexer assigns rather than adds, so a second row with the same code and
            // language replaces the first instead of throwing.
            foreach (var sysCodeItem in sysCodeItems)
                sysCodeItemDataGroupDictionary[sysCodeItem.Code].DicOfSysCodes[sysCodeItem.Language] = sysCodeItem;

            var sysCodeItemDataGroups = new SysCodesDataGroup(sysCodeItemDataGroupDictionary.Values);
            // AcceptChanges is called on each group only after its items have been placed in
            // DicOfSysCodes.
            sysCodeItemDataGroups.ForEach(x => x.AcceptChanges());

            return sysCodeItemDataGroups;
        }

        public SysCodesDataGroup LoadSysCodesByDataGroupAndLanguage(string language, string dataGroup)
        {
            var sysCodeItems = SelectSysCodes(string.Format("{0}=@p1 and {1}=@p2", dbFieldNameDataGroup, dbFieldNameLanguage), string.Format("{0},{1}", dbFieldNameLanguage, dbFieldNameSequentialNumber), new TwoParameterMapper(), new object[] { dataGroup, language }, null);
            var sysCodeItemDataGroupDictionary = sysCodeItems.Select(x => new { DataGroup = x.DataGroup, Code = x.Code }).Distinct().Select(x => new SysCodeItemDataGroup { DataGroup = x.DataGroup, Code = x.Code }).ToDictionary(x => x.Code);
            foreach (var sysCodeItem in sysCodeItems)
                sysCodeItemDataGroupDictionary[sysCodeItem.Code].DicOfSysCodes[sysCodeItem.Language] = sysCodeItem;

            var sysCodeItemDataGroups = new SysCodesDataGroup(sysCodeItemDataGroupDictionary.Values);
            sysCodeItemDataGroups.ForEach(x => x.AcceptChanges());

            return sysCodeItemDataGroups;
        }

        /// <summary>
        /// Saves every group in one transaction: first the group's language items, then its
        /// "BUSIFIELD" mapping if it has one, with both using the same transaction manager. Any
        /// exception rolls back and is rethrown to the caller.
        /// </summary>
        public void Save(SysCodesDataGroup items)
        {
            var sqlMappingDatagroupsRepository = new SqlMappingDatagroupsRepository(_CoreStartupInfo);

            using (TransactionManager transactionManager = DataRepository.Provider.CreateTransaction())
            {
                transactionManager.BeginTransaction();
                try
                {
                    foreach (var sdg in items)
                    {
                        Save(transactionManager, sdg.DicOfSysCodes.Values.ToList());

                        if (sdg.BusiFieldMappingDataGroup != null)
                            sqlMappingDatagroupsRepository.Save(transactionManager, sdg.BusiFieldMappingDataGroup);
                    }
                    transactionManager.Commit();
                }
                catch
                {
                    transactionManager.Rollback();
                    throw;
                }

            }

            // This is reached only after Commit, because a failure rethrows above. On failure
            // AcceptChanges is never called on the groups.
            foreach (var sdg in items)
                sdg.AcceptChanges();
        }

        /// <summary>
        /// Builds an unsaved group for one code, with a SysCodeItem for each language listed in
        /// "SPRACHESYS" and a new id for each item from ICoreUtilsRepository. Nothing is written to
        /// the database. It throws when dataGroupName does not resolve to a data group.
        /// </summary>
        public SysCodeItemDataGroup NewSysCodeItemDataGroup(string dataGroupName, bool customDataGroup, int? code, int? sequentialNumber)
        {
            var sysCodeItemDataGroup = new SysCodeItemDataGroup();
            var loginInfo = _CoreStartupInfo;
            var coreUtilsRepository = DataRepository.Repository<ICoreUtilsRepository>();
            var dataGroupRepository = DataRepository.Repository<IDataGroupsRepository>(_CoreStartupInfo);
            // Load DataGroup : to get Name and ID
            var dataGroup = dataGroupRepository.LoadByName(dataGroupName, customDataGroup);
            if (dataGroup == null)
                throw new Exception("DataGroup name is invalid");
            var sysCodesRepository = DataRepository.Repository<ISysCodesRepository>(_CoreStartupInfo);
            // The language list is the set of short texts of the "SPRACHESYS" codes, read in the
            // login language. Entries with an empty ShortText are skipped by the query below.
            var languageSysCodes = sysCodesRepository.LoadSysCodes("SPRACHESYS", loginInfo.LoginLanguage);
            var laCodes = from lan in languageSysCodes
                          where !String.IsNullOrEmpty(lan.ShortText)
                          select new
                                     {
                                         Lang = lan.ShortText
                                     };
            sysCodeItemDataGroup.DataGroup = dataGroupName;
            sysCodeItemDataGroup.DataGroupID = dataGroup.DataGroupID;
            // A null code becomes 1. For example, code null yields Code 1 on the group and on
            // every language item.
            sysCodeItemDataGroup.Code = code ?? 1;

            // Distinct removes repeated short texts, so DicOfSysCodes.Add is never given the same
            // language key twice.
            foreach (var laCode in laCodes.Distinct())
            {
                sysCodeItemDataGroup.DicOfSysCodes.Add(laCode.Lang, new SysCodeItem()
                {
                    SystemTableID = coreUtilsRepository.GetNewGuid(),
                    DataGroup = sysCodeItemDataGroup.DataGroup,
                    DataGroupID = sysCodeItemDataGroup.DataGroupID,
                    Language = laCode.Lang,
                    Code = sysCodeItemDataGroup.Code
                });
            }

            // Called after the language items are added; a null sequentialNumber becomes 1.
            sysCodeItemDataGroup.SetSequentialNumber(sequentialNumber ?? 1);
            return sysCodeItemDataGroup;
        }

        /// <summary>
        /// Leaves _CoreStartupInfo null, so paths that read LoginLanguage or pass the info on need
        /// the other constructor.
        /// </summary>
        public SqlSysCodesRepository()
        {
        }

		public SqlSysCodesRepository(ICoreStartupInfo coreStartupInfo)
		{
			_CoreStartupInfo = coreStartupInfo;
		}

		#region Fields Definition

		/// <summary>
		/// Column and table names are resolved once from the SysCodeItem mapping through
		/// DataHelper. The where and order-by texts in this class are built from them.
		/// </summary>
		private static string dbFieldNameDataGroup = DataHelper.GetFieldName(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.SysCodeItem), "DataGroup");
        private static string dbFieldNameLanguage = DataHelper.GetFieldName(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.SysCodeItem), "Language");
        private static string dbFieldNameCode = DataHelper.GetFieldName(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.SysCodeItem), "Code");
        private static string dbFieldNameSequentialNumber = DataHelper.GetFieldName(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.SysCodeItem), "SequentialNumber");
		/// <summary>
		/// Single() throws during type initialization unless SysCodeItem has exactly one key
		/// property.
		/// </summary>
		private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.SysCodeItem), DataHelper.KeyPropertiesCache(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.SysCodeItem)).Single().Name);
		private static string dbTableName = DataHelper.GetTableName(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.SysCodeItem));

		#endregion
		
		/// <summary>
		/// Exposes the shared DataRepository.Provider. This repository keeps no provider of its
		/// own.
		/// </summary>
		public ILeegooBuilderProvider CurrentProvider
		{
		    get { return DataRepository.Provider; }
		}


		#region Load Methods
		
		/// <summary>
		/// The key column is qualified with the table name, which keeps it unambiguous in the
		/// joined control-field query. SingleOrDefault returns null when no row matches.
		/// </summary>
		public SysCodeItem LoadByPrimaryKey(global::System.Guid primaryKeyValue)
        {
            return SelectSysCodes(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
		}

		#endregion
		#region Select Methods

        public SysCodes SelectSysCodes(String where, String orderby, Action<SysCodeItem> doForAll)
        {
            return SelectSysCodes(where, orderby, null, null, doForAll);
        }

		/// <summary>
		/// With isQueryControlFields true, the read also joins SYS_BENUTZER to fill in the modifier
		/// and creator user names.
		/// </summary>
		public SysCodeItem LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields)
		{
			return SelectSysCodes(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
		}

		public SysCodes SelectSysCodes(String where, String orderby, Action<SysCodeItem> doForAll, bool isQueryControlFields)
		{
			return SelectSysCodes(where, orderby, null, null, doForAll, isQueryControlFields);
		}

		/// <summary>
		/// An unlimited builder maps to -1, which the core overload reads as "no TOP clause". The
		/// cast of ParamsValue to object[] throws if the builder holds another type.
		/// </summary>
		public SysCodes SelectSysCodes(FilterQueryBuilder fqb, Action<SysCodeItem> doForAll, bool isQueryControlFields)
		{
			var maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectSysCodes(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (Object[])fqb.ParamsValue, doForAll, isQueryControlFields);
		}

        /// <summary>
        /// Same as the other where/orderby overloads, but lets the caller choose the control-field
        /// query form.
        /// </summary>
        public SysCodes SelectSysCodes(String where, String orderby, IParameterMapper parameterMapper, Object[] parameterValues, Action<SysCodeItem> doForAll, bool isQueryControlFields)
		{
			return SelectSysCodes(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}
		
		#region ==========Load SysCodes

		/// <summary>
		/// Same as the builder overload above, always without control fields.
		/// </summary>
		public SysCodes SelectSysCodes(FilterQueryBuilder fqb, Action<SysCodeItem> doForAll)
		{
			var maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectSysCodes(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (Object[])fqb.ParamsValue, doForAll, false);
		}

		
        /// <summary>
        /// The usual entry point for parameterised reads: no row limit and no control fields.
        /// </summary>
        public SysCodes SelectSysCodes(String where, String orderby, IParameterMapper parameterMapper, Object[] parameterValues, Action<SysCodeItem> doForAll)
		{
			return SelectSysCodes(-1, where, orderby, parameterMapper, parameterValues, doForAll,false);
		}

        /// <summary>
        /// Select SysCodes with specific query condition.
        /// </summary>
		public SysCodes SelectSysCodes(Int64 MaxRowNumber, String where, String orderby, IParameterMapper parameterMapper, Object[] parameterValues, Action<SysCodeItem> doForAll, bool isQueryControlFields)
		{
            // The mapper must match the command text chosen below. GetFullMap1 goes with the
            // joined query that adds ModifierName and CreatorName.
            var rowMapper = isQueryControlFields ? SysCodeItemHelper.GetFullMap1() : SysCodeItemHelper.GetFullMap();
            SysCodes retSysCodes = new SysCodes();
			LeegooBuilderProvider leegooBuilderProvider = DataRepository.Provider;

			// The transaction manager supplies the Database object used to create and run the
			// command. No BeginTransaction is called on it here.
			using (TransactionManager trm = leegooBuilderProvider.CreateTransaction())
			{
				// The where and orderby texts are pasted in as raw SQL, and only values go through
				// parameters. Example: where "X=@p1", orderby "Y", MaxRowNumber 50 gives "Select
				// Top 50 * from dbo.<table> Where X=@p1 Order By Y".
				var whereString = string.IsNullOrEmpty(where)
				                            ? string.Empty
				                            : string.Format(" Where {0}", where);
				var orderByString = string.IsNullOrEmpty(orderby)
				                            ? string.Empty
				                            : string.Format(" Order By {0}", orderby);

				// A MaxRowNumber of -1 drops the TOP clause, and any other value, including 0,
				// becomes "Top n". The left joins keep rows whose CHG_USER or REC_USER has no
				// matching user, with a null name. Because of the join, where clauses should
				// qualify columns that could be ambiguous with the table name.
				string commandText = isQueryControlFields
				                         ? string.Format("Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER\r\n    \t\t   \t\tLeft Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
				                                         MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(),
				                                         dbTableName, whereString, orderByString)
				                         : string.Format("Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereString, orderByString);

                using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(commandText))
                {
                    dbCommand.CommandTimeout = leegooBuilderProvider.DefaultCommandTimeout;

                    // A null mapper binds nothing. With a mapper, parameterValues must not be
                    // null, and each null value is replaced by DBNull.Value before binding.
                    if (parameterMapper != null)
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());

                    using (var nullableDataReader = new NullableDataReader(trm.Database.ExecuteReader(dbCommand)))
                    {
                        while (nullableDataReader.Read())
                        {
                            // doForAll runs before AcceptChanges on the item.
                            var sysCodeItem = rowMapper.MapRow(nullableDataReader);
                            if (doForAll != null)
                                doForAll(sysCodeItem);

                            sysCodeItem.AcceptChanges();
                            retSysCodes.Add(sysCodeItem);
                        }
                    }
                }
			}
			return retSysCodes;
		}
		#endregion

		#endregion
		#region Save Methods

        /// <summary>
        /// Wraps the single item in a list, so it gets the same transaction and error handling as a
        /// list save.
        /// </summary>
        public Core.CoreErrorInfo Save(SysCodeItem sysCodeItem)
        {
            List<SysCodeItem> sysCodeItemList = new List<SysCodeItem>();
            sysCodeItemList.Add(sysCodeItem);

            return Save(sysCodeItemList);
        }

        /// <summary>
        /// Unlike the group save, exceptions are not rethrown: the transaction is rolled back and
        /// the error comes back as CoreErrorInfo. A null return means the commit succeeded.
        /// </summary>
        public Core.CoreErrorInfo Save(IList<SysCodeItem> sysCodes)
        {
            Core.CoreErrorInfo coreErrorInfo = null;
            using (TransactionManager transactionManager = DataRepository.Provider.CreateTransaction())
            {
                transactionManager.BeginTransaction();

                try
                {
                    Save(transactionManager, sysCodes);
                    transactionManager.Commit();
                }
                catch (Exception ex)
                {
                    transactionManager.Rollback();
                    coreErrorInfo = new Core.CoreErrorInfo(ex);
                }
            }

            return coreErrorInfo;
        }

        /// <summary>
        /// The internal overloads run on the caller's transaction manager and neither commit nor
        /// roll back. This lets Save(SysCodesDataGroup) combine them with the mapping save.
        /// </summary>
        internal void Save(TransactionManager trm, SysCodeItem sysCodeItem)
        {
            var sysCodeItemList = new List<SysCodeItem> { sysCodeItem };
            Save(trm, sysCodeItemList);
        }

        internal void Save(TransactionManager trm, IList<SysCodeItem> sysCodes)
        {
            // The two other callbacks are empty, so AfterSave is the only extra step. It is given
            // one SysCodeItem at a time together with the same transaction manager.
            DataHelper.Save(trm, sysCodes,
                           (tm, p) => { },
                            AfterSave,
                            p => { },
                            _CoreStartupInfo);
        }

        /// <summary>
        /// Chooses follow-up statements from the item's State() and DataGroup, and runs each
        /// through the same transaction manager as the row save. The checks are independent, so a
        /// deleted "SPRACHESYS" item passes through both the delete block and the language switch.
        /// </summary>
        private void AfterSave(TransactionManager tm, SysCodeItem sysCodeItem)
        {
            #region State: ObjectState.Deleted
            // For every deleted code, its SYS_CODES_MAPPING rows are removed, matched on the
            // item's DataGroupID and on its Code in the LFD column.
            if (sysCodeItem.State() == ObjectState.Deleted)
            {
                using (var dbCommand = tm.Connection.CreateCommand())
                {
                    dbCommand.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;

                    dbCommand.CommandText = "DELETE FROM [dbo].[SYS_CODES_MAPPING] WHERE [SYS_DATAGROUP_ID]=@SYS_DATAGROUP_ID AND LFD=@LFD";
                    tm.Database.AddInParameter(dbCommand, "@SYS_DATAGROUP_ID", DbType.Guid, sysCodeItem.DataGroupID);
                    tm.Database.AddInParameter(dbCommand, "@LFD", DbType.Int32, sysCodeItem.Code);

                    Utility.ExecuteNonQuery(tm, dbCommand);
                }

                // delete when data group code deleted
                if (sysCodeItem.DataGroup == "MENGENEINHEIT" || sysCodeItem.DataGroup == "MENGENEINHEIT2")
                {
                    using (var dbCommand = tm.Connection.CreateCommand())
                    {
                        dbCommand.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;

                        dbCommand.CommandText = "DELETE FROM [dbo].[SYS_UNITS] WHERE [SYSEINH]=@LFD OR [SYSEINH2]=@LFD";
                        tm.Database.AddInParameter(dbCommand, "@LFD", DbType.Int32, sysCodeItem.Code);

                        Utility.ExecuteNonQuery(tm, dbCommand);
                    }
                }

                // Exchange-rate rows are matched on the item's ShortText, not its Code, in either
                // CURBASIS or CURZIEL.
                if (sysCodeItem.DataGroup == "WAEHRUNG")
                {
                    using (var dbCommand = tm.Connection.CreateCommand())
                    {
                        dbCommand.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;

                        dbCommand.CommandText = "DELETE FROM [dbo].[SYS_WAEHRUNGSKURSE] WHERE [CURBASIS]=@CUR OR [CURZIEL]=@CUR";
                        tm.Database.AddInParameter(dbCommand, "@CUR", DbType.String, sysCodeItem.ShortText);

                        Utility.ExecuteNonQuery(tm, dbCommand);
                    }
                }
            }
            #endregion State: ObjectState.Deleted

            // A "SPRACHESYS" item triggers a cascade only when its ShortText equals its own
            // Language. Example: Language "fr-FR" with ShortText "fr-FR" qualifies, while Language
            // "de-DE" with ShortText "fr-FR" does nothing here.
            if (sysCodeItem.DataGroup == "SPRACHESYS")
            {
                var loginInfo = _CoreStartupInfo;
                // The login language falls back to "de-DE", and a missing user id becomes DBNull
                // so the Guid parameters bind as NULL.
                var loginLanguage = loginInfo.LoginLanguage ?? "de-DE";
                object sysUserId = loginInfo.LoginUserID ?? (object)DBNull.Value;

                switch(sysCodeItem.State())
                {
                    case ObjectState.Added:
                        // 在插入新语言以后,对于每一个国家码的SysCodeItems的记录, 都要添加一个新语言的记录
                        if (sysCodeItem.ShortText == sysCodeItem.Language)
                        {
                            using (var dbCommand = tm.Connection.CreateCommand())
                            {
                                dbCommand.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;

                                // Side a lists every distinct (DATAGRP, LFD, POSI), and side b
                                // supplies DEVS and DEVAL in the login language. Joined on DATAGRP
                                // and LFD, they give one new row per code in the new language,
                                // with texts copied from the login language. "SPRACHESYS" rows
                                // whose DEVS is the new language are left out of both sides.
                                // Example: "WAEHRUNG" codes 1 and 2 in de-DE, adding fr-FR, yields
                                // two fr-FR rows with the German texts.
                                dbCommand.CommandText = @"insert into sys_codes(DATAGRP,LFD,POSI,DEVS,DEVAL,SPRACHE,REC_USER,CHG_USER)                                                             
                                                            select distinct a.DATAGRP,a.LFD,a.POSI,b.DEVS,b.DEVAL,@NEW_LANG,@REC_USER,@CHG_USER from
                                                                (select distinct DATAGRP, LFD, POSI from sys_codes where (DATAGRP != 'SPRACHESYS') or (DATAGRP = 'SPRACHESYS' and DEVS != @NEW_LANG) ) a,
                                                                (select DATAGRP, LFD, POSI, DEVS, DEVAL from sys_codes  where ((DATAGRP != 'SPRACHESYS') or (DATAGRP = 'SPRACHESYS' and DEVS != @NEW_LANG)) and sprache = @LOGIN_LANG ) b
                                                             where a.DATAGRP = b.DATAGRP and a.LFD = b.LFD";
                                tm.Database.AddInParameter(dbCommand, "@REC_USER", DbType.Guid, sysUserId);
                                tm.Database.AddInParameter(dbCommand, "@CHG_USER", DbType.Guid, sysUserId);
                                tm.Database.AddInParameter(dbCommand, "@NEW_LANG", DbType.String, sysCodeItem.ShortText);
                                tm.Database.AddInParameter(dbCommand, "@NEW_DEVAL", DbType.String, sysCodeItem.Text);
                                tm.Database.AddInParameter(dbCommand, "@LOGIN_LANG", DbType.String, loginLanguage);

                                Utility.ExecuteNonQuery(tm, dbCommand);
                            }
                        }
                        break;
                    case ObjectState.Deleted:
                        if(sysCodeItem.ShortText == sysCodeItem.Language)
                        {
                            using (var dbCommand = tm.Connection.CreateCommand())
                            {
                                dbCommand.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;

                                // Removes every sys_codes row in that language, across all data
                                // groups.
                                dbCommand.CommandText = "delete from sys_codes where SPRACHE = @SPRACHE";
                                tm.Database.AddInParameter(dbCommand, "@SPRACHE", DbType.String, sysCodeItem.ShortText);

                                Utility.ExecuteNonQuery(tm, dbCommand);
                            }
                        }
                        break;
                    case ObjectState.Modified:
                        //complete cascaded modification with Language
                        object oldSprache = null;
                        // OriginalValues contains "ShortText" when that property has a tracked
                        // change. If the old value equalled Language, the language code itself was
                        // renamed. Example: "en-GB" changed to "en-US" moves every row whose
                        // SPRACHE is "en-GB" to "en-US".
                        if(sysCodeItem.ChangeTracker.OriginalValues.TryGetValue("ShortText", out oldSprache))
                        {
                            if((string)oldSprache == sysCodeItem.Language)
                            {
                                // Culture-Code has been changed
                                using (var dbCommand = tm.Connection.CreateCommand())
                                {
                                    dbCommand.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;

                                    dbCommand.CommandText = "update sys_codes set SPRACHE = @NEW_SPRACHE where SPRACHE = @OLD_SPRACHE";
                                    tm.Database.AddInParameter(dbCommand, "@OLD_SPRACHE", DbType.String, oldSprache);
                                    tm.Database.AddInParameter(dbCommand, "@NEW_SPRACHE", DbType.String, sysCodeItem.ShortText); 

                                    Utility.ExecuteNonQuery(tm, dbCommand);
                                }
                            }
                        }
                        
                        break;
                }
            }

            // On add or delete, keeps the TextModuleFilter entry in SYS_SETTINGS in step with the
            // codes. Its VALUE is a "|"-separated list of "code=number" pairs.
            if (sysCodeItem.DataGroup == "TEXTBAUSTEINART")
            {
                if (sysCodeItem.State() == ObjectState.Deleted || sysCodeItem.State() == ObjectState.Added)
                {
                    var settingsParameter = CommonUtils.EnumToString(SysSettingsParameter.TextModuleFilter);

                    string settings = null;

                    bool isNew = false;

                    using (var dbCommand = tm.Connection.CreateCommand())
                    {
                        dbCommand.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;

                        dbCommand.CommandText = "Select * FROM SYS_SETTINGS WHERE PARAMETER = @p1";
                        tm.Database.AddInParameter(dbCommand, "@p1", DbType.String, settingsParameter);

                        using (var nullableDataReader = new NullableDataReader(Utility.ExecuteReader(tm, dbCommand)))
                        {
                            // When several rows match, the last VALUE read wins. settings stays
                            // null when no row matches or VALUE is not a string.
                            while (nullableDataReader.Read())
                            {
                                settings = nullableDataReader["VALUE"] as string;
                            }
                        }
                    }
                    
                    var sysSettingKvs = new List<Tuple<int, int>>();

                    if (settings == null)
                    {
                        isNew = true;
                    }
                    else
                    {
                        // Example: "3=180|7=90" parses to (3,180) and (7,90). Pieces without "="
                        // (including the single "" from an empty string) are dropped, and a
                        // non-numeric part makes Convert.ToInt32 throw.
                        foreach (var kvStr in settings.Split('|').ToList())
                        {
                            var kv = kvStr.Split('=');
                            if (kv.Length > 1)
                            {
                                sysSettingKvs.Add(
                                    new Tuple<int, int>(
                                        Convert.ToInt32(kv[0]),
                                        Convert.ToInt32(kv[1])));
                            }
                        }
                    }

                    // SingleOrDefault throws if the same code appears twice in the stored setting.
                    var theTuple = sysSettingKvs.SingleOrDefault(x => x.Item1 == sysCodeItem.Code);

                    if (sysCodeItem.State() == ObjectState.Added)
                    {
                        if (theTuple == null)
                        {
                            // A newly added code not yet listed gets the value 180. Code.Value
                            // throws if Code is null.
                            sysSettingKvs.Add(new Tuple<int, int>(sysCodeItem.Code.Value, 180));
                        }
                    }

                    if (sysCodeItem.State() == ObjectState.Deleted)
                    {
                        if (theTuple != null)
                        {
                            sysSettingKvs.Remove(theTuple);
                        }
                    }

                    // Example: adding code 5 to "3=180" gives "3=180|5=180", and removing the last
                    // remaining pair gives an empty string.
                    settings = string.Join("|", sysSettingKvs.Select(x => string.Format("{0}={1}",x.Item1, x.Item2)));

                    using (var dbCommand = tm.Connection.CreateCommand())
                    {
                        dbCommand.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
                        // With no existing setting, a new row is inserted with a fresh Guid and
                        // the login user as both creator and changer. Otherwise the existing VALUE
                        // is updated, matched by parameter name.
                        if (isNew)
                        {
                            dbCommand.CommandText = "INSERT INTO SYS_SETTINGS(SYS_SETTINGS_ID, PARAMETER, VALUE, REC_USER,CHG_USER) VALUES (@ID, @PARAMETER, @VALUE, @USER, @USER)";

                            tm.Database.AddInParameter(dbCommand, "@ID", DbType.Guid, DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid());
                            tm.Database.AddInParameter(dbCommand, "@PARAMETER", DbType.String, settingsParameter);
                            tm.Database.AddInParameter(dbCommand, "@VALUE", DbType.String, settings);
                            tm.Database.AddInParameter(dbCommand, "@USER", DbType.Guid, _CoreStartupInfo.LoginUserID);
                        }
                        else
                        {
                            dbCommand.CommandText = "UPDATE SYS_SETTINGS SET VALUE = @p1 WHERE PARAMETER = @p2";
                            tm.Database.AddInParameter(dbCommand, "@p1", DbType.String, settings);
                            tm.Database.AddInParameter(dbCommand, "@p2", DbType.String, settingsParameter);
                        }
                        
                        Utility.ExecuteNonQuery(tm, dbCommand);
                    }
                }
            }
        }



		#endregion
        #region Count Methods

        /// <summary>
        /// The builder's row limit and order are ignored, because a count needs only the filter and
        /// its parameters.
        /// </summary>
        public int CountSysCodes(FilterQueryBuilder fqb)
        {
            return CountSysCodes(fqb.WhereClause, fqb.ParamsMapper, (Object[])fqb.ParamsValue);
        }

        public Int32 CountSysCodes(String where)
        {
            return CountSysCodes(where, null, null);
        }

        public Int32 CountSysCodes(String where, IParameterMapper parameterMapper, Object[] parameterValues)
        {
            Int32 countSysCodes = -1;
            var leegooBuilderProvider = DataRepository.Provider;

            using (var trm = leegooBuilderProvider.CreateTransaction())
            {
                var whereString = string.IsNullOrEmpty(where)
                                          ? string.Empty
                                          : string.Format(" Where {0}", where);
                // The filtered select is wrapped in a subquery aliased _main, so a where clause
                // can refer to columns as _main.<column>. The outer query counts its rows.
                var commandText = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereString);

                using (var dbCommand = trm.Database.GetSqlStringCommand(commandText))
                {
                    dbCommand.CommandTimeout = leegooBuilderProvider.DefaultCommandTimeout;

                    // The guard tests parameterValues, not the mapper, so values passed without a
                    // mapper throw here.
                    if (parameterValues != null)
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());

                    // The scalar from count(0) is cast to Int32. The initial -1 is returned only
                    // if this line is never reached without an exception.
                    countSysCodes = (Int32)trm.Database.ExecuteScalar(dbCommand);
                }
            }

            return countSysCodes;
        }

		#endregion
    }
}
