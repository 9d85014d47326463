/*
 * Reads and saves the rows of one text-module table through the shared `DataRepository.Provider`.
 * Table and column names are looked up once into static fields from the `TextModulItem` mapping.
 * Each load method builds a WHERE and ORDER BY fragment and hands it to one of two core select
 * methods. These assemble the SQL, bind the `@p1`/`@p2` values through a parameter mapper, map
 * each row, run an optional callback, call `AcceptChanges` and collect the items. Saving runs
 * `DataHelper.Save` inside a transaction that is committed on success or rolled back into a
 * returned error object, and counting wraps the filtered select in a count subquery.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Documents
{
    /// <summary>
    /// SqlRepository DataLayer for entity excluding Business Logic
    /// </summary>
    public class SqlTextModuleRepository : ITextModuleRepository, IBaseRepository
    {
        /// <summary>
        /// Set only by the constructor that takes startup info and passed on to `DataHelper.Save`;
        /// it stays null when the parameterless constructor is used.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;

        private static string dbFieldNameTextModuleID = DataHelper.GetFieldName(typeof(TextModulItem), "TextModuleID");

        public TextModule LoadByTextModuleID(global::System.Guid TextModuleID)
        {
            // No ORDER BY is given, so the row order is whatever the database returns; the single
            // value fills the `@p1` placeholder.
            return SelectTextModule(String.Format("{0}=@p1", dbFieldNameTextModuleID), null, new OneParameterMapper(), new object[] { TextModuleID }, null);
        }

        private static string dbFieldNameLanguage = DataHelper.GetFieldName(typeof(TextModulItem), "Language");
        private static string dbFieldNameDocType = DataHelper.GetFieldName(typeof(TextModulItem), "DocType");
        private static string dbFieldNameFileExt = DataHelper.GetFieldName(typeof(TextModulItem), "FileExtension");
        private static string dbFieldNameFileData = DataHelper.GetFieldName(typeof(TextModulItem), "FileData");
        /// <summary>
        /// `Single()` requires `TextModulItem` to have exactly one key property; with none or
        /// several it throws during static initialization, and the whole type becomes unusable.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(TextModulItem), DataHelper.KeyPropertiesCache(typeof(TextModulItem)).Single().Name);
        private static string dbTableName = DataHelper.GetTableName(typeof(TextModulItem));

        public TextModule LoadNormalDot()
        {
            // Matches rows whose doc-type column equals 99, sorted by the BENENNUNG column.
            return SelectTextModule(String.Format("{0}=@p1", dbFieldNameDocType), "BENENNUNG", new OneParameterMapper(), new object[] { 99 }, null);
        }
        public TextModule LoadByLanguage(string language)
        {
            // Rows stored with '*' as their language also match, so the result holds the requested
            // language plus every '*' row.
            return SelectTextModule(String.Format("{0}=@p1 OR {0}='*'", dbFieldNameLanguage), "BENENNUNG", new OneParameterMapper(), new object[] { language }, null);
        }


        public TextModule Load(global::System.Guid textModuleID, string language)
        {
            // The parentheses keep the ID filter applied to both language cases; without them any
            // '*' row of any ID would match.
            return SelectTextModule(String.Format("{0}=@p1 AND ({1}=@p2 OR {1}='*')", dbFieldNameTextModuleID, dbFieldNameLanguage), null, new TwoParameterMapper(), new object[] { textModuleID, language }, null);
        }

        public TextModule LoadByLanguageZensaniaExtension(string language)
        {
            // Only rows whose file extension is the literal 'zensania' are returned, for the given
            // language or '*'.
            return SelectTextModule(String.Format("{0}='zensania' AND ({1}=@p1 OR {1}='*')", dbFieldNameFileExt, dbFieldNameLanguage), "BENENNUNG", new OneParameterMapper(), new object[] { language }, null);
        }

        public TextModuleInfo LoadByLanguageZensaniaExtensionWithoutFileData(string language)
        {
            // Same filter as the full-data variant above, but routed through the column-limited
            // select, so the plain query does not read the file-data column.
            return SelectTextModuleWithoutFileData(String.Format("{0}='zensania' AND ({1}=@p1 OR {1}='*')", dbFieldNameFileExt, dbFieldNameLanguage), "BENENNUNG", new OneParameterMapper(), new object[] { language }, null);
        }

        public TextModule Load()
        {
            // With no WHERE and a null mapper, every row is returned, and the null parameter array
            // is never touched.
            return SelectTextModule(null, "BENENNUNG", null, null, null);
        }

        public TextModuleInfo LoadByDoctypZensaniaExtensionWithoutFileData(string fileExt)
        {
            // Matches the file-extension column against the given value, with no language
            // condition.
            return SelectTextModuleWithoutFileData(String.Format("{0}=@p1", dbFieldNameFileExt), "BENENNUNG", new OneParameterMapper(), new object[] { fileExt }, null);
        }

        public SqlTextModuleRepository()
        {
        }

        public SqlTextModuleRepository(ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
        }

        /// <summary>
        /// Always the static provider, independent of the startup info passed to the constructor.
        /// </summary>
        public ILeegooBuilderProvider CurrentProvider { get { return DataRepository.Provider; } }

        public TextModulItem LoadByPrimaryKey(Guid primaryKeyValue)
        {
            // The column is qualified with the table name. `SingleOrDefault` returns null when no
            // row matches and throws if more than one does.
            return SelectTextModule(
                string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
                null,
                new PrimaryKeyParameterMapper(),
                new object[] { primaryKeyValue },
                null)
                .SingleOrDefault();
        }

        /// <summary>
        /// No mapper and no values are passed, so `where` must be complete SQL without
        /// placeholders.
        /// </summary>
        public TextModule SelectTextModule(string where, string orderby, Action<TextModulItem> doForAll)
        {
            return SelectTextModule(where, orderby, null, null, doForAll);
        }

        public TextModulItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            return SelectTextModule(
                string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
                null,
                new PrimaryKeyParameterMapper(),
                new object[] { primaryKeyValue },
                null,
                isQueryControlFields)
                .SingleOrDefault();
        }

        public TextModule SelectTextModule(string where, string orderby, Action<TextModulItem> doForAll, bool isQueryControlFields)
        {
            return SelectTextModule(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        public TextModule SelectTextModule(FilterQueryBuilder fqb, Action<TextModulItem> doForAll, bool isQueryControlFields)
        {
            // -1 is the marker the core select uses to omit the TOP clause; for example,
            // `MaxRowNumber` 50 yields "Select Top 50 ...".
            long queryLimitRows = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;

            return SelectTextModule(queryLimitRows, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        public TextModule SelectTextModule(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<TextModulItem> doForAll, bool isQueryControlFields)
        {
            return SelectTextModule(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public TextModule SelectTextModule(FilterQueryBuilder fqb, Action<TextModulItem> doForAll)
        {
            long queryLimitRows = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;

            // Always uses the plain column set without user-name joins.
            return SelectTextModule(queryLimitRows, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        public TextModule SelectTextModule(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<TextModulItem> doForAll)
        {
            return SelectTextModule(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        public TextModule SelectTextModule(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<TextModulItem> doForAll, bool isQueryControlFields)
        {
            // The map must match the column set chosen below; the control-fields query adds the
            // `ModifierName` and `CreatorName` columns.
            IRowMapper<TextModulItem> map = isQueryControlFields ? TextModulItemHelper.GetFullMap1() : TextModulItemHelper.GetFullMap();
            TextModule _result = new TextModule();
            LeegooBuilderProvider p = DataRepository.Provider;

            // No `BeginTransaction` is called here; the manager is used for its `Database` and is
            // disposed after the reader and command.
            using (TransactionManager tm = p.CreateTransaction())
            {
                // An empty or null argument adds no clause; the leading space keeps the fragment
                // apart from the table name.
                string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                string orderbyClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);

                string cmdText;
                // The user table is joined twice, on CHG_USER and REC_USER, to get the two user
                // names; outer joins keep rows whose users have no match, with null names.
                if (isQueryControlFields)
                    cmdText = String.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber, dbTableName, whereClause, orderbyClause);
                else
                    cmdText = String.Format(@"Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber, dbTableName, whereClause, orderbyClause);
                using (DbCommand cmd = tm.Database.GetSqlStringCommand(cmdText))
                {
                    cmd.CommandTimeout = p.DefaultCommandTimeout;
                    // Null values become `DBNull.Value` so they bind as SQL NULL. Whenever a
                    // mapper is given, `parameterValues` must be non-null, or `Select` throws.
                    if (parameterMapper != null)
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    using (NullableDataReader rdr = new NullableDataReader(tm.Database.ExecuteReader(cmd)))
                    {
                        while (rdr.Read())
                        {
                            // The callback runs before `AcceptChanges`, so any edits it makes are
                            // accepted together with the loaded values rather than left pending.
                            TextModulItem c = map.MapRow(rdr);
                            if (doForAll != null)
                                doForAll(c);
                            c.AcceptChanges();
                            _result.Add(c);
                        }
                    }
                }
            }

            // With no matching rows this is an empty collection, not null.
            return _result;
        }

        public TextModuleInfo SelectTextModuleWithoutFileData(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<TextModulItemInfo> doForAll)
        {
            return SelectTextModuleWithoutFileData(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        public TextModuleInfo SelectTextModuleWithoutFileData(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<TextModulItemInfo> doForAll, bool isQueryControlFields)
        {
            // Same flow as `SelectTextModule`, but it maps into the lighter info items.
            IRowMapper<TextModulItemInfo> map = isQueryControlFields ? TextModulItemInfoHelper.GetFullMap1() : TextModulItemInfoHelper.GetFullMap();
            TextModuleInfo _result = new TextModuleInfo();
            LeegooBuilderProvider p = DataRepository.Provider;

            using (TransactionManager tm = p.CreateTransaction())
            {
                string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                string orderbyClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);

                string cmdText;
                // Only the plain branch omits the file data by listing columns explicitly; the
                // control-fields branch still selects every column of the table.
                if (isQueryControlFields)
                    cmdText = String.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber, dbTableName, whereClause, orderbyClause);
                else
                    cmdText = String.Format(@"Select {0}   [STAMM_DGTEXTMODULE_ID]
                                                    ,[SPRACHE]
                                                    ,[DOKART]
                                                    ,[BENENNUNG]
                                                    ,[BEMERKUNG]
                                                    ,[SYS_PROFILE_ID]
                                                    ,[SUBSEQUENT]
                                                    ,[REC_DATE]
                                                    ,[CHG_DATE]
                                                    ,[REC_USER]
                                                    ,[CHG_USER]
                                                    ,[FILEEXT] 
                                                    ,[MULTIPLECALLABLEFLAG]
                                                    ,[COMPRESSED] from dbo.{1}{2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber, dbTableName, whereClause, orderbyClause);
                using (DbCommand cmd = tm.Database.GetSqlStringCommand(cmdText))
                {
                    cmd.CommandTimeout = p.DefaultCommandTimeout;
                    // Null values are sent as `DBNull.Value`; a mapper with a null value array
                    // throws here.
                    if (parameterMapper != null)
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    using (NullableDataReader rdr = new NullableDataReader(tm.Database.ExecuteReader(cmd)))
                    {
                        while (rdr.Read())
                        {
                            // Each info item is passed to the callback before `AcceptChanges` and
                            // then added, in reader order.
                            TextModulItemInfo c = map.MapRow(rdr);
                            if (doForAll != null)
                                doForAll(c);
                            c.AcceptChanges();
                            _result.Add(c);
                        }
                    }
                }
            }

            return _result;
        }


        /// <summary>
        /// Saves data in one transaction
        /// </summary>
        public CoreErrorInfo Save(TextModulItem textModulItem)
        {
            // The single item is wrapped in a list so it follows the same one-transaction path as
            // the list overload.
            IList<TextModulItem> dtoList = new List<TextModulItem>();
            dtoList.Add(textModulItem);
            return Save(dtoList);
        }

        /// <summary>
        /// Saves data in one transaction
        /// </summary>
        public CoreErrorInfo Save(IList<TextModulItem> textModule)
        {
            CoreErrorInfo saveItsError = null;
            using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
            {
                // All items are written inside this one transaction, so either every item is
                // committed or none is.
                tm.BeginTransaction();
                try
                {
                    Save(tm, textModule);
                    tm.Commit();
                }
                catch (Exception x)
                {
                    // Any exception rolls back every item and is captured instead of rethrown, so
                    // callers must check the return value.
                    tm.Rollback();
                    saveItsError = new CoreErrorInfo(x);
                }
            }
            // Null means the save succeeded; otherwise the object wraps the caught exception.
            return saveItsError;
        }

        /// <summary>
        /// Uses the caller's transaction manager and neither commits nor rolls back; the caller
        /// owns that.
        /// </summary>
        internal void Save(TransactionManager trm, TextModulItem textModulItem)
        {
            IList<TextModulItem> dtoList = new List<TextModulItem>();
            dtoList.Add(textModulItem);
            Save(trm, dtoList);
        }

        internal void Save(TransactionManager trm, IList<TextModulItem> textModule)
        {
            // The three lambdas passed do nothing; the startup info is forwarded as is and may be
            // null.
            DataHelper.Save(trm, textModule, (tm, p) => { }, (tm, p) => { }, (p) => { }, _CoreStartupInfo);
        }

        public int CountTextModule(FilterQueryBuilder fqb)
        {
            // Only the filter is used; the builder's row limit and ordering do not affect the
            // count.
            return CountTextModule(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        public int CountTextModule(string where)
        {
            // No parameters are bound, so `where` must not contain placeholders.
            return CountTextModule(where, null, null);
        }

        public int CountTextModule(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            int res = -1;
            LeegooBuilderProvider p = DataRepository.Provider;
            using (TransactionManager tm = p.CreateTransaction())
            {
                string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                // The filter runs inside a subquery aliased `_main`, so `where` may refer to
                // `_main`; for example, "SPRACHE='*'" becomes "select count(0) from (Select * from
                // dbo.<table> as _main Where SPRACHE='*') as _sq_".
                string cmdText = string.Format(@"select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);
                using (DbCommand cmd = tm.Database.GetSqlStringCommand(cmdText))
                {
                    cmd.CommandTimeout = p.DefaultCommandTimeout;
                    // The check is on the values, not the mapper, so non-null values need a
                    // non-null mapper.
                    if (parameterValues != null)
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    // The cast expects the scalar to be a boxed int, which is what `count`
                    // returns.
                    res = (int)tm.Database.ExecuteScalar(cmd);
                }
            }
            return res;
        }
    }
}
