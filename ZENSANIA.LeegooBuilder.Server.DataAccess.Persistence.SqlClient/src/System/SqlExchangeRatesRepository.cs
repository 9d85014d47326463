/*
 * Reads and writes currency exchange-rate rows. Judging by the queries, each row belongs to a
 * validity period (DATUMVON/DATUMBIS), has a source/target currency pair (CURBASIS/CURZIEL) and
 * carries up to four rate values. Every select overload ends in the seven-argument
 * SelectExchangeRates, which builds a Select with optional Top, Where and Order By, maps each row
 * and accepts its changes. GetExchangeRates builds a full source-by-target matrix of rate items
 * for one period from the currency code list, filling in opposite rates and adding blank items for
 * missing pairs. Saves go through TransactionManager.Save with before/after hooks that assign IDs
 * and write the reverse-direction row. Period-level writes run in one transaction and return
 * failures as a CoreErrorInfo instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System {
    /// <summary>
    /// Represents a repository for ExchangeRateItem-based data access.
    /// </summary>
	public class SqlExchangeRatesRepository : ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.IExchangeRatesRepository, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.IBaseRepository {

		/// <summary>
		/// User ID written into the CHG_USER and REC_USER columns. OnCreated sets it once; it holds
		/// DBNull.Value when there is no startup info or no login user, so those parameters receive
		/// SQL NULL.
		/// </summary>
		object rec_chg_user;
		/// <summary>
		/// Copied from the provider at construction. Commands created straight from the connection
		/// in the save methods use it, while select and count commands read
		/// pdb.DefaultCommandTimeout at call time.
		/// </summary>
		int CommandTimeout;

		/// <summary>
		/// Both constructors call this after _CoreStartupInfo is assigned, which the
		/// null-conditional read below depends on.
		/// </summary>
		private void OnCreated() {
			rec_chg_user = _CoreStartupInfo?.LoginUserID;
			rec_chg_user = (rec_chg_user ?? DBNull.Value); 
			CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
		}

        /// <summary>
        /// Stays null with the parameterless constructor. GetExchangeRates and NewExchangeRateRange
        /// read LoginLanguage from it directly, so they need the constructor that supplies startup
        /// info.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo = null;
        public SqlExchangeRatesRepository() : base()
        {
			OnCreated();
        }
        public SqlExchangeRatesRepository(ICoreStartupInfo coreStartupInfo) : base()
        {
            _CoreStartupInfo = coreStartupInfo;
			OnCreated();
        }

        #region ICommonRepository Members

		/// <summary>
		/// Gets the current provider.
		/// </summary>
		/// <value>The current provider.</value>
        public ILeegooBuilderProvider CurrentProvider {
            get {
                // Resolves the shared DataRepository.Provider on every access; the repository
                // keeps no provider of its own.
                return DataRepository.Provider;
            }
        }

        /// <summary>
        /// Loads a <see cref="ExchangeRateItem"/> from the database using the given ExchangeRateID.
        /// </summary>
        /// <returns>A <see cref="ExchangeRateItem"/> if value is found</returns>
        public ExchangeRateItem LoadByPrimaryKey(Guid primaryKeyValue) {
            // The filter reads "<table>.<key>=@p1". PrimaryKeyParameterMapper binds the single
            // Guid to @p1. SingleOrDefault yields null when no row matches and throws if more than
            // one does.
            return SelectExchangeRates(
                string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
                null,
                new PrimaryKeyParameterMapper() { },
                new object[] { primaryKeyValue },
                (Action<ExchangeRateItem>)null).SingleOrDefault();
        }

        /// <summary>
        /// Gets a filtered, sorted and paginated collections of <see cref="ExchangeRateItem"/> items.
        /// </summary>
        /// <param name="where">The where clause.</param>
        /// <param name="orderby">The order by clause.</param>
        /// <param name="doForAll">Callback method called for every item</param>
        /// <returns>A collection of <see cref="ExchangeRateItem"/> instances.</returns>
        public ExchangeRates SelectExchangeRates(string where, string orderby, Action<ExchangeRateItem> doForAll) {
            // With no mapper and no values, the where text must not contain parameter
            // placeholders. No row limit applies, and the control-field columns are not queried.
            return SelectExchangeRates(where, orderby, (IParameterMapper)null, null, doForAll);
        }

        /// <summary>
        /// Loads a <see cref="ExchangeRateItem"/> from the database using the given ExchangeRateID.
        /// </summary>
        /// <returns>A <see cref="ExchangeRateItem"/> if value is found</returns>
        public ExchangeRateItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields) {
            // Same lookup as the other LoadByPrimaryKey. When isQueryControlFields is true, the
            // joined ModifierName and CreatorName columns are also loaded.
            return SelectExchangeRates(
                string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
                null,
                new PrimaryKeyParameterMapper() { },
                new object[] { primaryKeyValue },
                (Action<ExchangeRateItem>)null,
                isQueryControlFields).SingleOrDefault();
        }

        /// <summary>
        /// Gets a filtered, sorted and paginated collections of <see cref="ExchangeRateItem"/> items.
        /// </summary>
        /// <param name="where">The where clause.</param>
        /// <param name="orderby">The order by clause.</param>
        /// <param name="doForAll">Callback method called for every item</param>
        /// <returns>A collection of <see cref="ExchangeRateItem"/> instances.</returns>
        public ExchangeRates SelectExchangeRates(string where, string orderby, Action<ExchangeRateItem> doForAll, bool isQueryControlFields) {
            // Passes -1 through the six-argument overload, so the result has no row limit.
            return SelectExchangeRates(where, orderby, (IParameterMapper)null, null, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// Gets the ExchangeRate items collections from query
        /// </summary>
        /// <param name="fqb">filter String containg the where clause, params mapper and params</param>
        /// <param name="doForAll">Callback method called for every item</param>
        /// <param name="isQueryControlFields">Special query</param>
        /// <returns></returns>
        public ExchangeRates SelectExchangeRates(FilterQueryBuilder fqb, Action<ExchangeRateItem> doForAll, bool isQueryControlFields) {
            // -1 is the sentinel that the main overload turns into "no Top clause". For example,
            // MaxRowNumber 50 yields "Select Top 50 ...".
            long MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectExchangeRates(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// Gets a filtered, sorted and paginated collections of <see cref="ExchangeRateItem"/> items.
        /// </summary>
        /// <param name="where">The where clause.</param>
        /// <param name="orderby">The order by clause.</param>
        /// <param name="parameterMapper">Helper used to assign dynamic parameters</param>
        /// <param name="parameterValues">Parameter values to be used in query</param>
        /// <param name="doForAll">Callback method called for every item</param>
        /// <param name="isQueryControlFields">Special query</param>
        /// <returns>A collection of <see cref="ExchangeRateItem"/> instances.</returns>
        public ExchangeRates SelectExchangeRates(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ExchangeRateItem> doForAll, bool isQueryControlFields) {
            // -1L means unlimited rows.
            return SelectExchangeRates(-1L, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// Gets the ExchangeRate items collections from query
        /// </summary>
        /// <param name="fqb">filter String containg the where clause, params mapper and params</param>
        /// <param name="doForAll">Callback method called for every item</param>
        /// <returns></returns>
        public ExchangeRates SelectExchangeRates(FilterQueryBuilder fqb, Action<ExchangeRateItem> doForAll) {
            // Like the other FilterQueryBuilder overload, but without the control-field joins.
            long MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectExchangeRates(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        /// <summary>
        /// Gets a filtered, sorted and paginated collections of <see cref="ExchangeRateItem"/> items.
        /// </summary>
        /// <param name="where">The where clause.</param>
        /// <param name="orderby">The order by clause.</param>
        /// <param name="parameterMapper">Helper used to assign dynamic parameters</param>
        /// <param name="parameterValues">Parameter values to be used in query</param>
        /// <param name="doForAll">Callback method called for every item</param>
        /// <returns>A collection of <see cref="ExchangeRateItem"/> instances.</returns>
        public ExchangeRates SelectExchangeRates(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ExchangeRateItem> doForAll) {
            // Unlimited rows, no control-field joins.
            return SelectExchangeRates(-1L, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }
		
		/// <summary>
		/// Gets a filtered, sorted and paginated collections of <see cref="ExchangeRateItem"/> items.
		/// </summary>
		/// <param name="MaxRowNumber">Maximum number of the retrieved rows</param>
		/// <param name="where">The where clause.</param>
		/// <param name="orderby">The order by clause.</param>
		/// <param name="parameterMapper">Helper used to assign dynamic parameters</param>
		/// <param name="parameterValues">Parameter values to be used in query</param>
        /// <param name="doForAll">Callback method called for every item</param>
        /// <param name="isQueryControlFields">Special query</param>
        /// <returns>A collection of <see cref="ExchangeRateItem"/> instances.</returns>
		public ExchangeRates SelectExchangeRates(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ExchangeRateItem> doForAll, bool isQueryControlFields) {

            // The control-field query returns the extra ModifierName and CreatorName columns, so
            // it needs the second map; the plain "select *" uses the standard map.
            IRowMapper<ExchangeRateItem> map = isQueryControlFields ? ExchangeRateItemHelper.GetFullMap1() : ExchangeRateItemHelper.GetFullMap();

            ExchangeRates tmpColl = new ExchangeRates();
            LeegooBuilderProvider pdb = DataRepository.Provider;
            // No BeginTransaction is called here; the manager only supplies the Database used to
            // build and run the command.
            using (TransactionManager tm = pdb.CreateTransaction()) {

                // where and orderby are inserted as raw SQL text. Callers put placeholders such as
                // @p1 in them and bind the values through parameterMapper.
                string sqlClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                string orderClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
                // Example: MaxRowNumber 10, where "CURBASIS=@p1" and orderby null give "Select Top
                // 10 * from dbo.<table> Where CURBASIS=@p1". The control-field form left-joins
                // SYS_BENUTZER twice, on CHG_USER and on REC_USER, so rows with no matching user
                // are still returned with null names.
                string sql = isQueryControlFields ? string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
                                                            (MaxRowNumber == -1L) ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, sqlClause, orderClause) :
                                                        string.Format("Select {0} * from dbo.{1}{2}{3}",
                                                            (MaxRowNumber == -1L) ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, sqlClause, orderClause);

                using (DbCommand dbCommand = (DbCommand)tm.Database.GetSqlStringCommand(sql)) {

                    dbCommand.CommandTimeout = pdb.DefaultCommandTimeout;
                    if (parameterMapper != null) {
                        // Null values become DBNull.Value before binding. Whenever a mapper is
                        // given, parameterValues must be non-null, because Select is called on it.
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select((x) => x == null ? DBNull.Value : x).ToArray());
                    }

                    using (NullableDataReader rdr = new NullableDataReader(tm.Database.ExecuteReader(dbCommand))) {
                        while (rdr.Read()) {
                            // Reads go through NullableDataReader, which wraps the raw reader for
                            // the mapper.
                            ExchangeRateItem item = map.MapRow(rdr);
                            // The callback runs before AcceptChanges. Any edits it makes to the
                            // item therefore become part of the accepted baseline rather than
                            // pending changes.
                            if (doForAll != null)
                                doForAll(item);
                            item.AcceptChanges();
                            tmpColl.Add(item);
                        }
                    }
                }
            }
            // Returns an empty collection, not null, when no row matches.
            return tmpColl;
		}
        #endregion

        /// <summary>
        /// Returns one item per distinct validity period, ordered by start date and then end date.
        /// Only the DATUMVON and DATUMBIS columns are selected.
        /// </summary>
        public ExchangeRates GetPeriodOfValidityList() {
            IRowMapper<ExchangeRateItem> map = ExchangeRateItemHelper.GetMapDateFromDateTo();

            ExchangeRates items = new ExchangeRates();
            using (TransactionManager tm = DataRepository.Provider.CreateTransaction()) {

                // "order by 1,2" sorts by the two selected columns by position.
                string sql = string.Format("Select distinct DATUMVON, DATUMBIS from dbo.{0} order by 1,2", dbTableName);

                var dba = tm.Database.CreateSqlStringAccessor<ExchangeRateItem>(sql, map);
                foreach (var item in dba.Execute()) {
                    // Items are marked unchanged so they do not count as pending edits.
                    item.AcceptChanges();
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>
        /// Builds the complete rate matrix for one period. Each selected source currency is paired
        /// with every other currency code. A pair uses the loaded row if one exists; otherwise it
        /// gets a new blank item dated dateFrom/dateTo.
        /// </summary>
        public ExchangeRates GetExchangeRates(string sourceCurrency, DateTime? dateFrom, DateTime? dateTo) {

            string locale = _CoreStartupInfo.LoginLanguage;
            // The currency list comes from the system codes of group "WAEHRUNG" in the login
            // language. Each code's ShortText is used as the currency key.
            SysCodes sysCodesCrr = DataRepository.Repository<ISysCodesRepository>(_CoreStartupInfo).LoadSysCodes("WAEHRUNG", locale);

            List<string> destinationCurrencies = new List<string>();

            Action<ExchangeRateItem> doForAllAction = null;

            // There are two modes. With no sourceCurrency, every code acts as a source and
            // opposite rates are matched in memory afterwards. With a source, only that currency
            // is loaded and each row fetches its opposite rate through doForAll.
            if (string.IsNullOrEmpty(sourceCurrency)) {
                destinationCurrencies.AddRange(sysCodesCrr.Select((x) => x.ShortText));
            } else {
                // The argument order is swapped on purpose: the row's destination goes into
                // doForAll's sourceCurrency and the requested source into its destinationCurrency.
                // That lookup finds the reverse row; for a CHF→EUR row it reads EUR→CHF.
                doForAllAction = (x) => { doForAll(x, x.DestinationCurrency, sourceCurrency, dateFrom, dateTo); };
                destinationCurrencies.Add(sourceCurrency);
            }

            //Reading
            LeegooBuilderProvider pdb = DataRepository.Provider;
            using (TransactionManager tm = pdb.CreateTransaction()) {

                // Filters on the period dates and on CURBASIS being one of destinationCurrencies.
                // The In list is supplied through the {@CURBASIS} placeholder and
                // AddArrayParameters rather than written into the text.
                string sql = string.Format("Select * from dbo.{0} where {1} order by {2}",
                                                dbTableName, "DATUMVON=@p1 and DATUMBIS=@p2 and CURBASIS in ({@CURBASIS})", "DATUMVON, DATUMBIS, CURBASIS");

                using (DbCommand dbCommand = (DbCommand)tm.Database.GetSqlStringCommand(sql)) {

                    dbCommand.CommandTimeout = pdb.DefaultCommandTimeout;
                    tm.Database.AddArrayParameters(dbCommand, "@CURBASIS", destinationCurrencies);

                    IRowMapper<ExchangeRateItem> map = ExchangeRateItemHelper.GetFullMap();

                    // ToList materializes the rows, so the opposite-rate matching below can search
                    // the list repeatedly.
                    var rates = tm.Query<ExchangeRateItem>(dbCommand, map, new { DATEFROM= dateFrom, DATETO= dateTo }, null, doForAllAction).ToList();
                    // Runs only in all-sources mode; in single-source mode the callback has
                    // already filled the opposite values.
                    if (doForAllAction == null) {
                        //build opposite exchangerates from exibting exchangerates
                        rates.ForEach(x => {
                            // Matches the same period with the currency pair swapped; a EUR→USD
                            // row takes the four values of USD→EUR. Each row scans the whole list,
                            // so n rows cost about n² comparisons.
                            var oppRate = rates.FirstOrDefault(xx => xx.DateFrom == x.DateFrom && xx.DateTo == x.DateTo
                                && xx.SourceCurrency == x.DestinationCurrency && xx.DestinationCurrency == x.SourceCurrency);
                            if (oppRate != null) {
                                // BeginUpdate/EndUpdate group the four assignments into one update
                                // on the item.
                                x.BeginUpdate();
                                x.OppositeExchangeRate = oppRate.ExchangeRate;
                                x.OppositeExchangeRate1 = oppRate.ExchangeRate1;
                                x.OppositeExchangeRate2 = oppRate.ExchangeRate2;
                                x.OppositeExchangeRate3 = oppRate.ExchangeRate3;
                                x.EndUpdate();
                            }
                        });
                    }

                    //build all exchanges (matrix source x dest)
                    ExchangeRates rateMatrix = new ExchangeRates();
                    // Despite its name, this list holds the source currencies: either every code
                    // or just the requested one.
                    foreach (string sc in destinationCurrencies) {
                        // For each source, the loaded rows are grouped by target code. The
                        // source's own code is skipped, DefaultIfEmpty yields null for targets
                        // with no row, and the results are ordered by target code. Example: codes
                        // CHF, EUR, USD, source EUR and only EUR→USD stored give EUR→CHF (new
                        // blank item) followed by EUR→USD (loaded).
                        var loadedRatesForSource = rates.Where(x => x.SourceCurrency == sc);

                        //left outer join for every syscode item (with destination currency) with all exchangerates for the selected source currency
                        //for finding the required exchangerates for the all source currencies
                        var rateItems = sysCodesCrr.GroupJoin(loadedRatesForSource,
                                (syscode) => syscode.ShortText,(rate) => rate.DestinationCurrency,
                                (syscode, outerjoin) => new { syscode = syscode, outerjoin = outerjoin})
                            .Where((a)=> a.syscode.ShortText != sc)  //not if the soucecurrency
                            .SelectMany(a=> a.outerjoin.DefaultIfEmpty(), (a,x) => new { a, x })
                            .OrderBy(lh=>lh.a.syscode.ShortText)
                            .Select(lh => {
                                // A non-null x means the row exists in the database for this
                                // period and pair.
                                if (lh.x != null) {
                                    return lh.x; //change nothing (exchangerate is available)
                                }
                                //make new opposite exchangerate (exchangerate is NOT available)
                                return new ExchangeRateItem {
                                        SourceCurrency = sc,                        //changed direction
                                        DestinationCurrency = lh.a.syscode.ShortText,
                                        DateFrom = dateFrom,
                                        DateTo = dateTo
                                    };
                            }).ToArray();
                        // Results are appended per source, so the matrix is grouped by source in
                        // list order and then by target code.
                        rateMatrix.AddRange(rateItems);
                    }
                    // Returning inside the using blocks still disposes the command and the
                    // transaction manager.
                    return rateMatrix;
                }
            }
        }

        /// <summary>
        /// Runs a separate SelectExchangeRates, with its own transaction manager, once per row.
        /// sourceCurrency binds CURBASIS and destinationCurrency binds CURZIEL. SingleOrDefault
        /// throws if more than one row matches the period and pair.
        /// </summary>
        private void doForAll(ExchangeRateItem item,string sourceCurrency,string destinationCurrency, DateTime? dateFrom, DateTime? dateTo) {
            ExchangeRateItem oppositeItem = SelectExchangeRates("DATUMVON=@p1 and DATUMBIS=@p2 and CURBASIS=@p3 and CURZIEL=@p4", null, new FourParameterMapper() { }, new object[] { dateFrom, dateTo, sourceCurrency, destinationCurrency }, null).SingleOrDefault();
            if (oppositeItem != null) {
                item.OppositeExchangeRate = oppositeItem.ExchangeRate; 
                item.OppositeExchangeRate1 = oppositeItem.ExchangeRate1; 
                item.OppositeExchangeRate2 = oppositeItem.ExchangeRate2; 
                item.OppositeExchangeRate3 = oppositeItem.ExchangeRate3; 
            }

            return;
        }

        /// <summary>
        /// Prepares an unsaved period starting today and ending at DateMaxValue. Its child
        /// ExchangeRates collection holds the rate matrix of the given source currency for that
        /// period.
        /// </summary>
        public ExchangeRateItem NewExchangeRateRange(string sourceCurrency) {
            ExchangeRateItem item = new ExchangeRateItem();
            item.SourceCurrency = sourceCurrency;
            item.DateFrom = DateTime.Today;
            item.DateTo = ExchangeRateItem.DateMaxValue;
            item.ExchangeRates = GetExchangeRates(sourceCurrency, item.DateFrom, item.DateTo);
           
            return item;
        }

        /// <summary>
        /// Saves whole periods in one transaction. Copy periods first insert their rate rows, then
        /// modified periods have their dates rewritten and deleted periods lose all their rows.
        /// Each non-deleted period then saves its child rate items through the before/after hooks.
        /// Any failure rolls everything back and comes back as a CoreErrorInfo; null means success.
        /// </summary>
        public CoreErrorInfo SaveExchangeRateRange(IList<ExchangeRateItem> ranges) {
            CoreErrorInfo coreErrorInfo = null;
            using (TransactionManager tm = DataRepository.Provider.CreateTransaction()) {
                tm.BeginTransaction();
                try {
                    // false sorts before true, so descending order processes ranges with IsCopy
                    // set first, before any other period is updated or deleted.
                    foreach(var range in ranges.OrderByDescending(x=> x.IsCopy)) {
                        //the range tries to be copied
                        CopyExchangeRateRange(tm, range);
                        // A period is not one row; these statements affect every rate row that
                        // shares the period's dates.
                        if (range.State() == ObjectState.Modified || range.State() == ObjectState.Deleted) {
                            //update/delete of the range
                            DbCommand selectCommand = tm.Connection.CreateCommand();
                            selectCommand.CommandTimeout = this.CommandTimeout;
                            switch (range.State()) {
                                case ObjectState.Modified:
                                    // Moves all rows of the old period to the new dates in one
                                    // statement; the WHERE uses the period's original dates.
                                    selectCommand.CommandText = @"update SYS_WAEHRUNGSKURSE set DATUMVON=@DATUMVON, DATUMBIS=@DATUMBIS,
                                                                CHG_DATE=@CHG_DATE, CHG_USER=@CHG_USER
                                                                WHERE DATUMVON=@OLD_DATUMVON AND DATUMBIS=@OLD_DATUMBIS";
                                    object originalFrom;
                                    // If DateFrom was not changed, the tracker holds no original
                                    // and the current value is used. Example: when only DateTo was
                                    // edited, @OLD_DATUMVON equals the current DateFrom.
                                    if (!range.ChangeTracker.OriginalValues.TryGetValue("DateFrom", out originalFrom)) {
                                        originalFrom = range.DateFrom;
                                    }
                                    tm.Database.AddInParameter(selectCommand, "@OLD_DATUMVON", DbType.DateTime, originalFrom);
                                    object originalTo;
                                    if (!range.ChangeTracker.OriginalValues.TryGetValue("DateTo", out originalTo)) {
                                        originalTo = range.DateTo;
                                    }
                                    tm.Database.AddInParameter(selectCommand, "@OLD_DATUMBIS", DbType.DateTime, originalTo);
                                    tm.Database.AddInParameter(selectCommand, "@DATUMVON", DbType.DateTime, range.DateFrom);
                                    tm.Database.AddInParameter(selectCommand, "@DATUMBIS", DbType.DateTime, range.DateTo);
                                    // Change timestamps are written in UTC.
                                    var chg_date = DateTime.UtcNow; 
                                    tm.Database.AddInParameter(selectCommand, "@CHG_DATE", DbType.DateTime, chg_date);
                                    tm.Database.AddInParameter(selectCommand, "@CHG_USER", DbType.Guid, rec_chg_user);
                                    break;
                                case ObjectState.Deleted:
                                    // Removes the rows for every currency pair of the period.
                                    selectCommand.CommandText = "delete from SYS_WAEHRUNGSKURSE where DATUMVON=@DATUMVON and DATUMBIS=@DATUMBIS";
                                    tm.Database.AddInParameter(selectCommand, "@DATUMVON", DbType.DateTime, range.DateFrom);
                                    tm.Database.AddInParameter(selectCommand, "@DATUMBIS", DbType.DateTime, range.DateTo);
                                    break;
                            }
                            
                            try {
                                // The finally disposes the command even when execution throws; the
                                // exception then reaches the outer catch and triggers the
                                // rollback.
                                tm.ExecuteNonQuery(selectCommand);
                            } finally {
                                selectCommand.Dispose();
                            }
                        } 
                        // Deleted periods skip the child save because their rows were already
                        // removed above.
                        if (range.State() != ObjectState.Deleted) {
                            //save changes of the exchanges of the exchange-range
                            tm.Save(range.ExchangeRates, BeforeSaveExchangeRates, AfterSaveExchangeRates, null, _CoreStartupInfo);
                        }

                    }
                    tm.Commit();
                    // Clearing the copy flag and accepting changes only after the transaction is
                    // committed keeps a retried save from copying the same period twice; on
                    // failure the whole transaction rolls back and the flags are left as they
                    // were.
                    foreach (var range in ranges) {
                        range.ResetCopy();
                        range.AcceptChanges();
                    }
                } catch (Exception ex) {
                    // Rollback undoes every period processed so far, and the error is returned
                    // instead of rethrown.
                    tm.Rollback();
                    coreErrorInfo = new CoreErrorInfo(ex);
                }
            }
            return coreErrorInfo;
        }

        /// <summary>
        /// Assigns a new ID only to added items that hold at least one of the eight rate values. A
        /// blank added item, such as a matrix placeholder, with an empty ID gets AcceptChanges
        /// called on it, so it no longer counts as Added.
        /// </summary>
        void BeforeSaveExchangeRates(TransactionManager tm, ExchangeRateItem item) {
            switch (item.State()) {
            case ObjectState.Added:
                if (item.ExchangeRate.HasValue || item.OppositeExchangeRate.HasValue
                    || item.ExchangeRate1.HasValue || item.OppositeExchangeRate1.HasValue
                    || item.ExchangeRate2.HasValue || item.OppositeExchangeRate2.HasValue
                    || item.ExchangeRate3.HasValue || item.OppositeExchangeRate3.HasValue) {
                    //new exchange(s)
                    item.ExchangeRateID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
                } else {
                    // Only items whose ID is still Guid.Empty are accepted; a blank item that
                    // already has an ID keeps its state.
                    if (item.ExchangeRateID == Guid.Empty)
                        item.AcceptChanges();
                    return;
                }
                break;
            }
        }

        /// <summary>
        /// Writes the reverse-direction row of a saved item, so storing EUR→USD also stores the
        /// item's opposite values as USD→EUR. Added items qualify when either direction holds a
        /// value at any of the four levels. Modified items qualify when the tracker holds an
        /// original for an Opposite field, meaning it changed. Every other state is ignored.
        /// </summary>
        void AfterSaveExchangeRates(TransactionManager tm, ExchangeRateItem item) {
            bool hasOppositeValues, hasValues1, hasValues2, hasValues3;
            switch (item.State()) {
                case ObjectState.Added:
                    hasOppositeValues = item.OppositeExchangeRate.HasValue || item.ExchangeRate.HasValue;
                    hasValues1 = item.OppositeExchangeRate1.HasValue || item.ExchangeRate1.HasValue;
                    hasValues2 = item.OppositeExchangeRate2.HasValue || item.ExchangeRate2.HasValue;
                    hasValues3 = item.OppositeExchangeRate3.HasValue || item.ExchangeRate3.HasValue;
                    break;
                case ObjectState.Modified:
                    object original;
                    // Only the presence of an original value matters; the out values themselves
                    // are not used.
                    hasOppositeValues = item.ChangeTracker.OriginalValues.TryGetValue("OppositeExchangeRate", out original);
                    object original1;
                    hasValues1 = item.ChangeTracker.OriginalValues.TryGetValue("OppositeExchangeRate1", out original1);
                    object original2;
                    hasValues2 = item.ChangeTracker.OriginalValues.TryGetValue("OppositeExchangeRate2", out original2);
                    object original3;
                    hasValues3 = item.ChangeTracker.OriginalValues.TryGetValue("OppositeExchangeRate3", out original3);
                    break;
                default:
                    return;
            }

            if (hasOppositeValues || hasValues1 || hasValues2 || hasValues3) {
                //update opposite exchangerate if the entry exists
                DbCommand dbCommand = tm.Connection.CreateCommand();
                dbCommand.CommandTimeout = CommandTimeout;
                // Checks whether the reverse row exists: CURBASIS takes the item's destination and
                // CURZIEL its source, within the same period.
                dbCommand.CommandText = "select count(0) from SYS_WAEHRUNGSKURSE where DATUMVON=@DATUMVON and DATUMBIS=@DATUMBIS and CURBASIS=@CURBASIS and CURZIEL=@CURZIEL";
                tm.Database.AddInParameter(dbCommand, "@DATUMVON", DbType.DateTime, item.DateFrom);
                tm.Database.AddInParameter(dbCommand, "@DATUMBIS", DbType.DateTime, item.DateTo);
                tm.Database.AddInParameter(dbCommand, "@CURBASIS", DbType.String, item.DestinationCurrency);
                tm.Database.AddInParameter(dbCommand, "@CURZIEL", DbType.String, item.SourceCurrency);
                // One timestamp is used for both REC_DATE and CHG_DATE, so a newly inserted
                // reverse row shows identical creation and change times.
                var rec_date = DateTime.UtcNow;
                int current = (int)tm.ExecuteScalar(dbCommand);
                // The same command is reused with new text, so the count parameters are cleared
                // and re-added below.
                dbCommand.Parameters.Clear();
                // An existing reverse row is updated; otherwise a new one is inserted with a
                // server-generated ID from newid().
                if (current > 0) {
                    dbCommand.CommandText = @"update SYS_WAEHRUNGSKURSE set KURS=@KURS, KURS1=@KURS1, KURS2=@KURS2, KURS3=@KURS3, CHG_DATE=@CHG_DATE, CHG_USER=@CHG_USER
                                    where DATUMVON=@DATUMVON and DATUMBIS=@DATUMBIS and CURBASIS=@CURBASIS and CURZIEL=@CURZIEL";
                } else {
                    //insert opposite exchagerate 
                    dbCommand.CommandText = @"insert into SYS_WAEHRUNGSKURSE (SYS_WAEHRUNGSKURSE_ID, DATUMVON, DATUMBIS, CURBASIS, CURZIEL, KURS, KURS1, KURS2, KURS3, REC_DATE, CHG_DATE, REC_USER, CHG_USER)
                            values (newid(), @DATUMVON, @DATUMBIS, @CURBASIS, @CURZIEL, @KURS, @KURS1, @KURS2, @KURS3, @REC_DATE, @CHG_DATE, @REC_USER, @CHG_USER)";
                    // Only the insert sets the record-creation columns.
                    tm.Database.AddInParameter(dbCommand, "@REC_DATE", DbType.DateTime, rec_date);
                    tm.Database.AddInParameter(dbCommand, "@REC_USER", DbType.Guid, rec_chg_user);
                }
                tm.Database.AddInParameter(dbCommand, "@DATUMVON", DbType.DateTime, item.DateFrom);
                tm.Database.AddInParameter(dbCommand, "@DATUMBIS", DbType.DateTime, item.DateTo);
                tm.Database.AddInParameter(dbCommand, "@CURBASIS", DbType.String, item.DestinationCurrency);
                tm.Database.AddInParameter(dbCommand, "@CURZIEL", DbType.String, item.SourceCurrency);
                // All four opposite values are written, including levels that did not change.
                tm.Database.AddInParameter(dbCommand, "@KURS", DbType.Double, item.OppositeExchangeRate);
                tm.Database.AddInParameter(dbCommand, "@KURS1", DbType.Double, item.OppositeExchangeRate1);
                tm.Database.AddInParameter(dbCommand, "@KURS2", DbType.Double, item.OppositeExchangeRate2);
                tm.Database.AddInParameter(dbCommand, "@KURS3", DbType.Double, item.OppositeExchangeRate3);

                var chg_date = rec_date;
                tm.Database.AddInParameter(dbCommand, "@CHG_DATE", DbType.DateTime, chg_date);
                tm.Database.AddInParameter(dbCommand, "@CHG_USER", DbType.Guid, rec_chg_user);

                try {
                    tm.ExecuteNonQuery(dbCommand);
                } finally {
                    dbCommand.Dispose();
                }
            }
        }

        /// <summary>
        /// Only ranges with IsCopy set are handled. Their child rate items are saved with the
        /// ID-assigning hook but no after hook, so this pass writes no reverse rows.
        /// </summary>
        void CopyExchangeRateRange(TransactionManager trans, ExchangeRateItem range) {
            if (!range.IsCopy)
                return;
            trans.Save(range.ExchangeRates, BeforeSaveExchangeRates, null, null, _CoreStartupInfo); 
        }

        public double? GetExchangeRateValue(string sourceCurrency, string targetCurrency, DateTime? referenceDate) {
            // Finds rows for the pair whose period contains referenceDate (@p3 is used for both
            // bounds), ordered by start date then end date. It returns the base ExchangeRate of
            // the first row, or null when there is no row or the rate is empty. The three values
            // bind to @p1..@p3 in array order.
            return SelectExchangeRates("CURBASIS=@p1 and CURZIEL=@p2 and DATUMVON<=@p3 and DATUMBIS>=@p3", "DATUMVON, DATUMBIS", new ThreeParameterMapper(),
                new object[] { sourceCurrency, targetCurrency, referenceDate }, null, false).FirstOrDefault()?.ExchangeRate;
        }

        public ExchangeRateItem GetExchangeRateItem(string sourceCurrency, string targetCurrency, DateTime? referenceDate) {
            // Same lookup, but returns the whole first matching item, or null.
            return SelectExchangeRates("CURBASIS=@p1 and CURZIEL=@p2 and DATUMVON<=@p3 and DATUMBIS>=@p3", "DATUMVON, DATUMBIS", new ThreeParameterMapper(),
                new object[] { sourceCurrency, targetCurrency, referenceDate }, null, false).FirstOrDefault();
        }

        public CoreErrorInfo AddCopyRangeAll(string mode) {
            CoreErrorInfo coreErrorInfo = null;
            using (TransactionManager tm = DataRepository.Provider.CreateTransaction()) {
                tm.BeginTransaction();
                try {
                    DbCommand selectCommand = tm.Connection.CreateCommand();
                    selectCommand.CommandTimeout = CommandTimeout;
                    selectCommand.CommandText = @"
                        BEGIN
						 --set DATUMBIS = Date.max.value by last range (for update to date before)
                         update SYS_WAEHRUNGSKURSE set DATUMBIS=@maxDATUMBIS, CHG_USER=@CHG_USER where DATUMBIS >= CONVERT(datetime,'2100.12.31', 102);

						 --fill absend exchanges in range
						 INSERT INTO SYS_WAEHRUNGSKURSE (DATUMVON, DATUMBIS, CURBASIS, CURZIEL, KURS, KURS1, KURS2, KURS3, REC_USER, CHG_USER)
							select d.datumvon, d.datumbis,c.cb,c.cz,NULL, NULL, NULL, NULL, @REC_USER, @CHG_USER from 
							 (select distinct b.devs cb, z.devs cz from sys_codes b, sys_codes z 
								where b.datagrp='WAEHRUNG' and z.DATAGRP='WAEHRUNG' and b.devs !=z.devs
							  except
							  select curbasis cb,CURZIEL cz from SYS_WAEHRUNGSKURSE where DATUMBIS= @maxDATUMBIS) c,
							 (select DATUMVON,DATUMBIS from SYS_WAEHRUNGSKURSE where DATUMBIS= @maxDATUMBIS) d;

                         if @mode='copy'
						   --copy exchanges from last range with kurs values
                           insert into SYS_WAEHRUNGSKURSE (DATUMVON, DATUMBIS, CURBASIS, CURZIEL, KURS, KURS1, KURS2, KURS3, REC_USER, CHG_USER) 
                                select @newDATUMVON, @maxDATUMBIS, CURBASIS, CURZIEL, KURS, KURS1, KURS2, KURS3, @REC_USER, @CHG_USER 
                                    from SYS_WAEHRUNGSKURSE WHERE DATUMBIS=@maxDATUMBIS;
                         else --@mode='add'
						   --copy exchanges from last range without kurs values
                           insert into SYS_WAEHRUNGSKURSE (DATUMVON, DATUMBIS, CURBASIS, CURZIEL, KURS, KURS1, KURS2, KURS3, REC_USER, CHG_USER) 
                                select @newDATUMVON, @maxDATUMBIS, CURBASIS, CURZIEL, NULL, NULL, NULL, NULL, @REC_USER, @CHG_USER 
                                    from SYS_WAEHRUNGSKURSE WHERE DATUMBIS=@maxDATUMBIS;

						 --set DATUMBIS by previous last range (day before)
                         update SYS_WAEHRUNGSKURSE set DATUMBIS=DATEADD(d, -1, @newDATUMVON), CHG_USER=@CHG_USER
                                                            where DATUMVON != @newDATUMVON and DATUMBIS=@maxDATUMBIS;                                                             
                        END
                        ";

                    tm.Database.AddInParameter(selectCommand, "@maxDATUMBIS", DbType.DateTime, ExchangeRateItem.DateMaxValue);
                    // The new period starts at the local date, while change timestamps elsewhere
                    // use UTC.
                    tm.Database.AddInParameter(selectCommand, "@newDATUMVON", DbType.DateTime, DateTime.Now.Date);
                    tm.Database.AddInParameter(selectCommand, "@REC_USER", DbType.Guid, rec_chg_user);
                    tm.Database.AddInParameter(selectCommand, "@CHG_USER", DbType.Guid, rec_chg_user);
                    tm.Database.AddInParameter(selectCommand, "@mode", DbType.String, mode);

                    try {
                        tm.ExecuteNonQuery(selectCommand);
                    } finally {
                        selectCommand.Dispose();
                    }

                    // All four statements run as one batch inside this transaction, so they commit
                    // or roll back together.
                    tm.Commit();
                } catch (Exception ex) {
                    tm.Rollback();
                    coreErrorInfo = new CoreErrorInfo(ex);
                } finally {
                    tm.Dispose();
                }
            }
            return coreErrorInfo;
        }

        #region IExchangeRatesRepository Members

        /// <summary>
        /// Saves the specified ExchangeRateItem to the database. This method is only for simple, single records.
        /// </summary>
        /// <param name="exchangeRateItem">The ExchangeRateItem to save.</param>
        public CoreErrorInfo Save(ExchangeRateItem exchangeRateItem) {
            // Wraps the item in a one-element list and delegates, so single and bulk saves share
            // one transaction path.
            List<ExchangeRateItem> items = new List<ExchangeRateItem>();
            items.Add(exchangeRateItem);
            return Save(items); 
        }

        /// <summary>
        /// Saves the specified ExchangeRateItem to the database.
        /// </summary>
        /// <param name="exchangeRates">the ExchangeRateItem to save.</param>
        public CoreErrorInfo Save(IList<ExchangeRateItem> exchangeRates) {
            // The whole list is saved in one transaction. A failure rolls it back and is returned
            // rather than thrown; null means success.
            CoreErrorInfo coreErrorInfo = null;
            using (TransactionManager tm = DataRepository.Provider.CreateTransaction()) {
                tm.BeginTransaction();
                try {
                    Save(tm, exchangeRates);
                    tm.Commit();
                } catch (Exception ex) {
                    tm.Rollback();
                    coreErrorInfo = new CoreErrorInfo(ex);
                }
            }
            return coreErrorInfo;
        }

        /// <summary>
        /// Saves the specified ExchangeRateItem to the database.
        /// </summary>
        /// <param name="trm">The transaction.</param>
        /// <param name="exchangeRateItem">The ExchangeRateItem to save.</param>
        internal void Save(TransactionManager trm, ExchangeRateItem exchangeRateItem) {
            // Uses the caller's transaction; committing or rolling back is left to the caller.
            List<ExchangeRateItem> items = new List<ExchangeRateItem>();
            items.Add(exchangeRateItem);
            Save(trm, items); 
        }

        /// <summary>
        /// Saves the specified ExchangeRateItem to the database.
        /// </summary>
        /// <param name="trm">The transaction.</param>
        /// <param name="exchangeRates">The ExchangeRateItem to save.</param>
        internal void Save(TransactionManager trm, IList<ExchangeRateItem> exchangeRates) {
            // The hooks are empty, so this path neither assigns IDs to added items nor writes
            // reverse-direction rows, unlike SaveExchangeRateRange.
            trm.Save(exchangeRates, (tm, p) => { }, (tm, p) => { }, (p) => { }, _CoreStartupInfo);
        }

        #endregion

        #region IExchangeRatesRepository Members

        /// <summary>
        /// Gets count of rows in the datasource.
        /// </summary>        
        /// <param name="fqb">filter String containg the where clause and params mapper</param>
        /// <returns></returns>
        public int CountExchangeRates(FilterQueryBuilder fqb) {
            // Counting ignores the builder's row limit and order.
            return CountExchangeRates(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        /// <summary>
        /// Gets count of rows in the datasource.
        /// </summary>
        /// <param name="where">The where clause.</param>
        /// <returns></returns>
        public int CountExchangeRates(string where) {
            // Without a mapper, the where text must not contain parameter placeholders.
            return CountExchangeRates(where, (IParameterMapper)null, null);
        }

        /// <summary>
        /// Gets the row count for a view
        /// </summary>
        /// <param name="where">The where clause.</param>
        /// <param name="parameterMapper">Helper used to assign dynamic parameters</param>
        /// <param name="parameterValues">Parameter values to be used in query</param>
        /// <returns>
        /// A collection of <see cref="ExchangeRateItem"/> instances.
        /// </returns>
        public int CountExchangeRates(string where, IParameterMapper parameterMapper, object[] parameterValues) {

            // Starts at -1, which the scalar result always overwrites when the query succeeds.
            int results = -1;
            LeegooBuilderProvider pdb = DataRepository.Provider;
            using (TransactionManager tm = pdb.CreateTransaction()) {

                string sqlClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);

                // The inner Select aliases the table as _main, so the where text may refer to
                // _main. Example: where "CURBASIS=@p1" gives "select count(0) from (Select * from
                // dbo.<table> as _main Where CURBASIS=@p1) as _sq_".
                string sql = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, sqlClause);

                using (DbCommand dbCommand = (DbCommand)tm.Database.GetSqlStringCommand(sql)) {

                    dbCommand.CommandTimeout = pdb.DefaultCommandTimeout;
                    // Whether to bind depends on parameterValues, so a mapper must be supplied
                    // whenever values are.
                    if (parameterValues != null) {
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select((x) => x == null ? DBNull.Value : x).ToArray());
                    }

                    results = (int)tm.Database.ExecuteScalar(dbCommand);
                }
            }
            return results;
        }

        #endregion


        /// <summary>
        /// Resolved once per type from ExchangeRateItem metadata and shared by all instances.
        /// </summary>
        static string dbTableName = DataHelper.GetTableName(typeof(ExchangeRateItem));
        /// <summary>
        /// Single() requires exactly one key property; otherwise type initialization throws and the
        /// class cannot be used.
        /// </summary>
        static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ExchangeRateItem), DataHelper.KeyPropertiesCache(typeof(ExchangeRateItem)).Single().Name);

    }
}
