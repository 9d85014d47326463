/*
 * Reads, counts and saves TemplateSetDescriptionItem rows in one SQL table whose table and column
 * names are derived once from the item type through DataHelper. Every load and query overload ends
 * in the seven-parameter SelectTemplateSetDescriptions, which builds the SQL text with an optional
 * TOP, WHERE and ORDER BY, binds values through an IParameterMapper, maps each row, runs an
 * optional callback and marks the item unchanged. Counting wraps the same filter in a subquery.
 * Saving delegates to DataHelper.Save inside a transaction and reports failures as a returned
 * CoreErrorInfo rather than an exception.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Documents
{
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Data;
    using global::System.Data.Common;
    using global::System.Linq;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

    public class SqlTemplateSetDescriptionsRepository : ITemplateSetDescriptionsRepository, IBaseRepository
    {
        /// <summary>
        /// These names are resolved once, when the type is initialized, and are pasted straight
        /// into SQL text, so they come from type metadata rather than from caller input.
        /// </summary>
        private static string dbFieldNameTemplateHeaderID = DataHelper.GetFieldName(typeof(TemplateSetDescriptionItem), "TemplateHeaderID");
        private static string dbFieldNameLanguage = DataHelper.GetFieldName(typeof(TemplateSetDescriptionItem), "Language");
        private static string dbFieldNameTextModuleID = DataHelper.GetFieldName(typeof(TemplateSetDescriptionItem), "TextModuleID");
        /// <summary>
        /// Single() requires the item type to have exactly one key property; with zero or several,
        /// the static initializer throws and the class cannot be used at all.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(TemplateSetDescriptionItem), DataHelper.KeyPropertiesCache(typeof(TemplateSetDescriptionItem)).Single().Name);
        private static string dbTableName = DataHelper.GetTableName(typeof(TemplateSetDescriptionItem));

        /// <summary>
        /// Stays null when the parameterless constructor is used; it is read only by the internal
        /// Save, which hands it to DataHelper.Save.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo = null;

        public TemplateSetDescriptions LoadByTemplateHeaderID(Guid TemplateHeaderID, string Language)
        {
            // The language condition also matches rows stored with '*', so a load returns both
            // rows for the requested language and rows that apply to every language.
            return SelectTemplateSetDescriptions(string.Format("{0}=@p1 AND ({1}=@p2 OR {1}='*')", dbFieldNameTemplateHeaderID, dbFieldNameLanguage), null, new TwoParameterMapper(), new object[] { TemplateHeaderID, Language }, null);
        }

        public TemplateSetDescriptions Load(Guid TemplateHeaderID, Guid TextModuleID, string Language)
        {
            // The value array follows the placeholders @p1, @p2, @p3 (header, language, text
            // module), not the order of this method's parameters.
            return SelectTemplateSetDescriptions(string.Format("{0}=@p1 AND ({1}=@p2 OR {1}='*') AND {2}=@p3", dbFieldNameTemplateHeaderID, dbFieldNameLanguage, dbFieldNameTextModuleID), null, new ThreeParameterMapper(), new object[] { TemplateHeaderID, Language, TextModuleID }, null);
        }

        public TemplateSetDescriptions LoadAll()
        {
            // Not an unfiltered load: rows whose language is an empty string are excluded, and by
            // SQL NULL logic rows with a NULL language are excluded as well.
            return SelectTemplateSetDescriptions(string.Format("NOT {0}=@p1", dbFieldNameLanguage), null, new OneParameterMapper(), new object[] { string.Empty }, null);
        }

        public TemplateSetDescriptions LoadByTextModulItemID(Guid TextModuleID, string Language)
        {
            // Same wildcard language rule as LoadByTemplateHeaderID, keyed on the text module
            // column instead.
            return SelectTemplateSetDescriptions(string.Format("{0}=@p1 AND ({1}=@p2 OR {1}='*')", dbFieldNameTextModuleID, dbFieldNameLanguage), null, new TwoParameterMapper(), new object[] { TextModuleID, Language }, null);
        }

        #region Constructors
        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public SqlTemplateSetDescriptionsRepository()
        { }

        public SqlTemplateSetDescriptionsRepository(ICoreStartupInfo coreStartupInfo)
        {
            this._CoreStartupInfo = coreStartupInfo;
        }
        #endregion

        #region ITemplateSetDescriptiones Members

        public ILeegooBuilderProvider CurrentProvider
        {
            get
            {
                return DataRepository.Provider;
            }
        }

        public TemplateSetDescriptionItem LoadByPrimaryKey(Guid primaryKeyValue)
        {
            // SingleOrDefault gives null when no row matches and throws if the key somehow matches
            // more than one row.
            return SelectTemplateSetDescriptions(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
        }

        /// <summary>
        /// Datensätze zufiltern
        /// </summary>
        /// <param name="where">Filterkriterium</param>
        /// <param name="orderby">Sortierkriterien</param>
        /// <param name="doForAll">Action, die für jeden Datansatz ausgeführt werden soll</param>
        /// <returns>Liste der passenden Datensätze</returns>
        public TemplateSetDescriptions SelectTemplateSetDescriptions(string where, string orderby, Action<TemplateSetDescriptionItem> doForAll)
        {
            // No mapper and no values are passed, so the where text must not contain @p
            // placeholders.
            return SelectTemplateSetDescriptions(where, orderby, null, null, doForAll);
        }

        public TemplateSetDescriptionItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            // The key column is qualified with the table name because with isQueryControlFields
            // the query joins SYS_BENUTZER, and an unqualified column could become ambiguous.
            return SelectTemplateSetDescriptions(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }

        /// <summary>
        /// Datensätze zufiltern
        /// </summary>
        /// <param name="where">Filterkriterium</param>
        /// <param name="orderby">Sortierkriterien</param>
        /// <param name="doForAll">Action, die für jeden Datansatz ausgeführt werden soll</param>
        /// <param name="isQueryControlFields">Zusatzinfromation 'Bearbeiter' und 'Freigabe' mit abfragen</param>
        /// <returns>Liste der passenden Datensätze</returns>
        public TemplateSetDescriptions SelectTemplateSetDescriptions(string where, string orderby, Action<TemplateSetDescriptionItem> doForAll, bool isQueryControlFields)
        {
            return SelectTemplateSetDescriptions(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        public TemplateSetDescriptions SelectTemplateSetDescriptions(FilterQueryBuilder fqb, Action<TemplateSetDescriptionItem> doForAll, bool isQueryControlFields)
        {
            // -1 is the sentinel the core select reads as no TOP clause; any other value becomes
            // TOP n.
            long maxRowNumber = (fqb.MaxRowNumberUnlimited) ? -1 : fqb.MaxRowNumber;
            return SelectTemplateSetDescriptions(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// Datensätze zufiltern
        /// </summary>
        /// <param name="where">Filterkriterium</param>
        /// <param name="orderby">Sortierkriterien</param>
        /// <param name="parameterMapper">Parameterzuweisektion</param>
        /// <param name="parameterValues">Parameterwerte</param>
        /// <param name="doForAll">Action, die für jeden Datansatz ausgeführt werden soll</param>
        /// <param name="isQueryControlFields">Zusatzinfromation 'Bearbeiter' und 'Freigabe' mit abfragen</param>
        /// <returns>Liste der passenden Datensätze</returns>
        public TemplateSetDescriptions SelectTemplateSetDescriptions(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<TemplateSetDescriptionItem> doForAll, bool isQueryControlFields)
        {
            // -1 means no row limit.
            return SelectTemplateSetDescriptions(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// Datensätze zufiltern
        /// </summary>
        /// <param name="fqb">Filter- und Sortierkriterien</param>
        /// <param name="doForAll">Action, die für jeden Datansatz ausgeführt werden soll</param>
        /// <returns>Liste der passenden Datensätze</returns>
        public TemplateSetDescriptions SelectTemplateSetDescriptions(FilterQueryBuilder fqb, Action<TemplateSetDescriptionItem> doForAll)
        {
            long maxRowNumber = (fqb.MaxRowNumberUnlimited) ? -1 : fqb.MaxRowNumber;
            // Same as the FilterQueryBuilder overload above, but always without the joined user
            // names.
            return SelectTemplateSetDescriptions(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        /// <summary>
        /// Datensätze zufiltern
        /// </summary>
        /// <param name="where">Filterkriterium</param>
        /// <param name="orderby">Sortierkriterien</param>
        /// <param name="parameterMapper">Parameterzuweisektion</param>
        /// <param name="parameterValues">Parameterwerte</param>
        /// <param name="doForAll">Action, die für jeden Datansatz ausgeführt werden soll</param>
        /// <returns>Liste der passenden Datensätze</returns>
        public TemplateSetDescriptions SelectTemplateSetDescriptions(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<TemplateSetDescriptionItem> doForAll)
        {
            // -1 means no row limit, and the plain unjoined query is used.
            return SelectTemplateSetDescriptions(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        /// <summary>
        /// Datensätze zufiltern
        /// </summary>
        /// <param name="MaxRowNumber">Maximale Anzahl der Datensätze, die ermittelt werden sollen</param>
        /// <param name="where">Filterkriterium</param>
        /// <param name="orderby">Sortierkriterien</param>
        /// <param name="parameterMapper">Parameterzuweisektion</param>
        /// <param name="parameterValues">Parameterwerte</param>
        /// <param name="doForAll">Action, die für jeden Datansatz ausgeführt werden soll</param>
        /// <param name="isQueryControlFields">Zusatzinfromation 'Bearbeiter' und 'Freigabe' mit abfragen</param>
        /// <returns>Liste der passenden Datensätze</returns>
        public TemplateSetDescriptions SelectTemplateSetDescriptions(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<TemplateSetDescriptionItem> doForAll, bool isQueryControlFields)
        {
            // The mapper is chosen by the same flag that decides whether the query adds
            // ModifierName and CreatorName, so the mapper choice and the query shape must stay in
            // step.
            IRowMapper<TemplateSetDescriptionItem> mapper = (isQueryControlFields) ? TemplateSetDescriptionItemHelper.GetFullMap1() : TemplateSetDescriptionItemHelper.GetFullMap();
            TemplateSetDescriptions col = new TemplateSetDescriptions();

            LeegooBuilderProvider provider = DataRepository.Provider;
            // The TransactionManager is used here only to reach its Database; no transaction is
            // begun for reading.
            using (TransactionManager trm = provider.CreateTransaction())
            {
                // where and orderby are inserted as raw SQL text; only the entries of
                // parameterValues are bound as parameters.
                string whereclause = string.IsNullOrEmpty(where) ? string.Empty : $" Where {where}";
                string sortclause = string.IsNullOrEmpty(orderby) ? string.Empty : $" Order By {orderby}";
                // Example: MaxRowNumber 10, flag false, where "X=@p1" gives "Select Top 10 * from
                // dbo.T Where X=@p1". The joined variant uses left outer joins on CHG_USER and
                // REC_USER, so rows whose user ids have no match still return, with null names.
                string queryText = (isQueryControlFields)
                    ? $"Select {((MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber.ToString())} {dbTableName}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName "
                    + $"from dbo.{dbTableName} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={dbTableName}.CHG_USER\r\n"
                    + $"    \t\t   \t\tLeft Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={dbTableName}.REC_USER {whereclause}{sortclause}"
                    : $"Select {((MaxRowNumber == -1) ? string.Empty : "Top " + MaxRowNumber.ToString())} * from dbo.{dbTableName}{whereclause}{sortclause}";
                using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(queryText))
                {
                    dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
                    if (parameterMapper != null)
                    {
                        // Nulls become DBNull.Value because ADO.NET parameters need DBNull to send
                        // SQL NULL. If a mapper is given, parameterValues must not be null, or
                        // Select throws ArgumentNullException.
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }

                    using (var reader = new NullableDataReader(trm.Database.ExecuteReader(dbCommand)))
                    {
                        while (reader.Read())
                        {
                            var item = mapper.MapRow(reader);
                            if (doForAll != null)
                            {
                                // The callback runs before AcceptChanges, so anything it changes
                                // on the item is covered by that call.
                                doForAll(item);
                            }

                            item.AcceptChanges();
                            col.Add(item);
                        }
                    }
                }
            }

            // An empty collection, never null, is returned when nothing matches.
            return col;
        }

        public CoreErrorInfo Save(TemplateSetDescriptionItem templateSetDescriptionItem)
        {
            // A single item is wrapped in a list so both public Save paths share one transaction
            // and error handling.
            List<TemplateSetDescriptionItem> list = new List<TemplateSetDescriptionItem>();
            list.Add(templateSetDescriptionItem);
            return Save(list);
        }

        public CoreErrorInfo Save(IList<TemplateSetDescriptionItem> templateSetDescriptions)
        {
            // Null means success; callers must check the return value, as failures are not thrown.
            CoreErrorInfo result = null;

            using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
            {
                trm.BeginTransaction();
                try
                {
                    Save(trm, templateSetDescriptions);
                    trm.Commit();
                }
                catch (Exception ex)
                {
                    // Any exception rolls back the whole batch, so either every item in the list
                    // is saved or none is.
                    trm.Rollback();
                    result = new CoreErrorInfo(ex);
                }
            }

            return result;
        }

        /// <summary>
        /// The internal overloads run in the caller's TransactionManager and neither begin nor
        /// commit it, letting these saves join a larger unit of work; exceptions propagate to that
        /// caller.
        /// </summary>
        internal void Save(TransactionManager trm, TemplateSetDescriptionItem templateSetDescriptionItem)
        {
            List<TemplateSetDescriptionItem> list = new List<TemplateSetDescriptionItem>();
            list.Add(templateSetDescriptionItem);
            Save(trm, list);
        }

        internal void Save(TransactionManager trm, IList<TemplateSetDescriptionItem> templateSetDescriptions)
        {
            // The three hooks passed to DataHelper.Save are empty, so no extra work is done per
            // item; _CoreStartupInfo may be null here.
            DataHelper.Save(trm, templateSetDescriptions, (tm, p) => { }
                    , (tm, p) => { }
                    , p => { }
                    , _CoreStartupInfo);
        }

        public int CountTemplateSetDescriptions(FilterQueryBuilder fqb)
        {
            // The builder's MaxRowNumber and OrderBy are ignored; only the filter affects the
            // count.
            return CountTemplateSetDescriptions(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        public int CountTemplateSetDescriptions(string where)
        {
            return CountTemplateSetDescriptions(where, null, null);
        }

        public int CountTemplateSetDescriptions(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            // -1 is only an initial value; ExecuteScalar overwrites it whenever the query runs
            // without an exception.
            int count = -1;

            LeegooBuilderProvider provider = DataRepository.Provider;
            using (TransactionManager trm = provider.CreateTransaction())
            {
                string whereclause = string.IsNullOrEmpty(where) ? string.Empty : $" Where {where}";
                // Example: where "X=@p1" gives "select count(0) from (Select * from dbo.T as _main
                // Where X=@p1) as _sq_"; the _main alias lets a filter refer to columns as
                // _main.Column.
                string queryText = $"select count(0) from (Select * from dbo.{dbTableName} as _main{whereclause}) as _sq_";
                using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(queryText))
                {
                    dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
                    // Here the test is on the values rather than on the mapper, so any caller
                    // passing values must also pass a mapper.
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }

                    // COUNT returns int on SQL Server, which matches the direct cast to int.
                    count = (int)trm.Database.ExecuteScalar(dbCommand);
                }
            }

            return count;
        }

        #endregion
    }
}
