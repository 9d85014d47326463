/*
 * Reads and saves exchange-rate ranges through the exchange-rates repository obtained from the
 * identity service, and imports new rates directly into the database. Item lookups go through an
 * in-memory list that GetExchangeRateItem fills from repository results. GetExchangeRateValue
 * reads from that list but never adds to it. SaveExchangeRateRange empties the list before saving,
 * so later lookups fetch fresh ranges. Importing first makes sure each target currency exists as a
 * system code in the WAEHRUNG group, then closes the newest validity period and inserts the
 * imported rates in one save.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Currency
{
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
    using DataAccess.Core;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common.DataTransferObjects;
    using Common.DataTransferObjects.Entity;
    using DataAccess.Core.Global;
    using DataAccess.Core.System;
    using DataTransfer.DTO.Common;
    using Automapper.ServiceWithIdentityCheck;
    using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
    using Entities;
    using Microsoft.EntityFrameworkCore;

    /// <summary>
    /// Service layer
    /// </summary>
    [IsScriptRelevant]
    public partial class CurrencyService : ServiceBase, ICurrencyService
    {
        private readonly ISysCodesService _sysCodesService;
        private readonly ILBUsersService _usersService;
        private readonly LeegooContextFactory _dbFactory;
        /// <summary>
        /// Lives as long as this service instance: lookups append to it, and only
        /// SaveExchangeRateRange clears it.
        /// </summary>
        private List<ExchangeRateItem> _exchangeRateItemCache;

        private List<ExchangeRateItem> ExchangeRateItemCache { get => _exchangeRateItemCache ?? (_exchangeRateItemCache = new List<ExchangeRateItem>()); }
        private void AddToCache(ExchangeRateItem exchangeRateItem)
        {
            if (exchangeRateItem != null)
            {
                ExchangeRateItemCache.Add(exchangeRateItem);
            }
        }

        /// <summary>
        /// Returns the first cached item whose currency pair matches and whose range includes
        /// referenceDate, with both ends inclusive. A null referenceDate makes both lifted
        /// comparisons false, so it never hits the cache.
        /// </summary>
        private ExchangeRateItem FindInCache(string sourceCurrency, string targetCurrency, DateTime? referenceDate)
        {
            return ExchangeRateItemCache.FirstOrDefault(item =>
                item.SourceCurrency == sourceCurrency &&
                item.DestinationCurrency == targetCurrency &&
                referenceDate >= item.DateFrom && // später oder genau am Beginn des zeitraums
                referenceDate <= item.DateTo);
        }

        /// <summary>
        /// Erzeugung der Services
        /// </summary>
        /// <param name="identityService"></param>
        public CurrencyService(ISysCodesService sysCodesService, 
            ILBUsersService usersService,
            LeegooContextFactory dbFactory,
            IIdentityService identityService)
            : base(identityService) {
            _sysCodesService = sysCodesService;
            _usersService = usersService;
            _dbFactory = dbFactory;
        }

        /// <summary>
        /// Lädt die Liste der Gültigkeitszeiträume
        /// </summary>
        public ExchangeRates GetPeriodOfValidityList()
        {
            return IdentityService.Repository<IExchangeRatesRepository>().GetPeriodOfValidityList();
        }

        /// <summary>
        /// Lädt die Daten für die Währungsgültigkeit
        /// </summary>
        /// <param name="sourceCurrency">Geladene Währung</param>
        /// <param name="dateFrom">Gültig ab Datum</param>
        /// <param name="dateTo">Gültig bis Datum</param>
        /// <returns>ExchangeRates</returns>
        public ExchangeRates GetExchangeRates(string sourceCurrency, DateTime? dateFrom, DateTime? dateTo)
        {
            return IdentityService.Repository<IExchangeRatesRepository>().GetExchangeRates(sourceCurrency, dateFrom, dateTo);
        }

        /// <summary>
        /// Erstellt einen neuen Range
        /// </summary>
        /// <param name="sourceCurrency">Quellwährung</param>
        /// <returns>Der neue Range</returns>
        public ExchangeRateItem NewExchangeRateRange(string sourceCurrency)
        {
            return IdentityService.Repository<IExchangeRatesRepository>().NewExchangeRateRange(sourceCurrency);
        }

        /// <summary>
        /// Saves the exchange rate ranges.
        /// </summary>
        /// <param name="ranges">The ranges to save.</param>
        public CoreErrorInfo SaveExchangeRateRange(IList<ExchangeRateItem> ranges)
        {
            // Cleared before the save runs, so cached items are dropped even when the save then
            // reports an error.
            ExchangeRateItemCache.Clear();
            return IdentityService.Repository<IExchangeRatesRepository>().SaveExchangeRateRange(ranges);
        }

        /// <summary>
        /// Hole den Kurs aus der vorhandenen kursreihe
        /// </summary>
        public double? GetExchangeRateValue(string sourceCurrency,
                                             string targetCurrency,
                                             DateTime? referenceDate)
        {
            // Equal currencies return a rate of 1 without any lookup, and this includes the case
            // where both are null.
            if (sourceCurrency == targetCurrency)
            {
                return 1;
            }
            // A cache hit returns its stored rate. A miss asks the repository for the value only,
            // so nothing is cached here.
            ExchangeRateItem item = FindInCache(sourceCurrency, targetCurrency, referenceDate);
            if (item != null)
            {
                return item.ExchangeRate;
            }
            return IdentityService.Repository<IExchangeRatesRepository>().GetExchangeRateValue(sourceCurrency, targetCurrency, referenceDate);
        }

        /// <summary>
        /// Hole das Kurs-Item aus der vorhandenen kursreihe
        /// </summary>
        public ExchangeRateItem GetExchangeRateItem(string sourceCurrency,
                                                    string targetCurrency,
                                                    DateTime? referenceDate)
        {
            // Unlike GetExchangeRateValue, equal currencies yield null rather than an item with
            // rate 1.
            if (sourceCurrency == targetCurrency)
            {
                return null;
            }
            ExchangeRateItem item = FindInCache(sourceCurrency, targetCurrency, referenceDate);
            // On a miss, the repository result is cached. AddToCache skips a null result, so a
            // pair with no item goes to the repository every time.
            if (item == null)
            {
                item = IdentityService.Repository<IExchangeRatesRepository>().GetExchangeRateItem(sourceCurrency, targetCurrency, referenceDate);
                AddToCache(item);
            }
            return item;
        }

        /// <summary>
        /// Adds copies of all ranges.
        /// </summary>
        public CoreErrorInfo AddCopyRangeAll(string mode)
        {
            return IdentityService.Repository<IExchangeRatesRepository>().AddCopyRangeAll(mode);
        }

        /// <summary>
        /// With an empty CurrencyExchangeItems list, the system-code loop does nothing and First()
        /// below throws, which ends in a failed OperationResult.
        /// </summary>
        public OperationResult ImportExchangeRates(ImportExchangeRatesArgs args)
        {
            SysCodesDataGroup currencyCodes = _sysCodesService.GetSysCodesByDataGroup("WAEHRUNG");
            foreach (ExchangeRateItem currency in args.CurrencyExchangeItems)
            {
                // A currency counts as known when any code's short text in args.Language equals
                // the destination currency, ignoring case.
                if(!currencyCodes.Any(x => string.Equals(x.GetShortText(args.Language), currency.DestinationCurrency, StringComparison.InvariantCultureIgnoreCase)))
                {
                    // The new code and sequence number are each one above the group's current
                    // maximum, so codes 1 to 7 give code 8.
                    SysCodeItemDataGroup newCurrencyCode = _sysCodesService.NewSysCodeItemDataGroup("WAEHRUNG", false,
                        currencyCodes.Max(x => x.Code) + 1,
                        currencyCodes.Max(x => x.GetSequentialNumber(args.Language)) + 1);
                    // Every entry in the new code's DicOfSysCodes gets the currency name as both
                    // its short text and its text.
                    newCurrencyCode.DicOfSysCodes.ForEach(x =>
                    {
                        x.Value.ShortText = currency.DestinationCurrency;
                        x.Value.Text = currency.DestinationCurrency;
                    });
                    currencyCodes.Add(newCurrencyCode);
                }
                // The whole group is saved once per imported item, whether or not a code was
                // added. This runs outside the try, so its exceptions reach the caller.
                _sysCodesService.Save(currencyCodes);
            }

            try
            {
                using (var dbContext = _dbFactory.Create())
                {
                    // Closes the current period: every row whose DATUMBIS equals the table's
                    // latest DATUMBIS is set to end at the first imported item's DateFromMinusDay.
                    // Rows with any other end date stay unchanged.
                    DateTime? dateTo = args.CurrencyExchangeItems.First().DateFromMinusDay;
                    DateTime? newestDate = dbContext.SYS_WAEHRUNGSKURSE.Max(x => x.DATUMBIS);
                    dbContext.SYS_WAEHRUNGSKURSE.Where(x => x.DATUMBIS == newestDate).ToList().ForEach(y => y.DATUMBIS = dateTo);

                    foreach (ExchangeRateItem item in args.CurrencyExchangeItems)
                    {
                        // Each imported item becomes a new row with a fresh id, the current user
                        // as creator and changer, and UTC timestamps.
                        var entity = new SYS_WAEHRUNGSKURSE()
                        {
                            REC_DATE = DateTime.UtcNow,
                            REC_USER = _usersService.GetCurrentLBUser().UserID,
                            CHG_DATE = DateTime.UtcNow,
                            CHG_USER = _usersService.GetCurrentLBUser().UserID,
                            CURBASIS = item.SourceCurrency,
                            CURZIEL = item.DestinationCurrency,
                            DATUMBIS = item.DateTo,
                            DATUMVON = item.DateFrom,
                            KURS = item.ExchangeRate,
                            SYS_WAEHRUNGSKURSE_ID = Guid.NewGuid(),
                        };
                        dbContext.SYS_WAEHRUNGSKURSE.Add(entity);
                    }
                    // A single SaveChanges writes both the closed period and the new rows, so EF
                    // Core stores them together or not at all.
                    dbContext.SaveChanges();
                }
                return new OperationResult();
            }
            catch (Exception ex)
            {
                // Failures inside the try come back as a failed OperationResult instead of being
                // thrown.
                return new OperationResult(ex);
            }
        }
    }
}
