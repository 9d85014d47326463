namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    using global::System;
    using global::System.Collections.Generic;

    /// <summary>
    /// Defines the methods, properties and events for the ExchangeRates repository objects.
    /// </summary>
    public interface IExchangeRatesRepository : IBaseRepository
    {
        /// <summary>
        /// Gibt eine Übersicht über alle im System hinterlegten Geltungsbereiche für jede Währung zurück.
        ///
        /// Note: Diese Methode ist optimiert für die Wechselkursverwaltung.
        /// Es werden für all Währungen die Ergebnisrows geliefert unabäng davon ob Geletungsbereiche definiert wurden oder nicht.
        /// Sollten mehr als 1 Geltungsberiech vorliegen sind diese mit den Werten [EARLIEST_DATE_FROM] und [LATEST_DATE_TO] zusäetzlich vorhanden.
        ///
        /// </summary>
        ExchangeRates GetPeriodOfValidityList();

        /// <summary>
        /// Gets the exchange rates of the source currency within the specified period.
        /// </summary>
        /// <param name="sourceCurrency"></param>
        /// <param name="dateFrom"></param>
        /// <param name="dateTo"></param>
        ExchangeRates GetExchangeRates(string sourceCurrency, DateTime? dateFrom, DateTime? dateTo);

        /// <summary>
        /// Creates a new ExchangeRateRange for the specified source currency.
        /// </summary>
        ExchangeRateItem NewExchangeRateRange(string sourceCurrency);

        /// <summary>
        /// Save range time history
        /// </summary>
        /// <param name="range"></param>
        CoreErrorInfo SaveExchangeRateRange(IList<ExchangeRateItem> range);

        /// <summary>
        /// Get exchange rate value from source currency to target currency on a given reference date.
        ///
        /// If the reference date is null, the current date will be used as reference date.
        /// </summary>
        /// <param name="sourceCurrency">
        /// The source Currency.
        /// </param>
        /// <param name="targetCurrency">
        /// The target Currency.
        /// </param>
        /// <param name="referenceDate">
        /// A date within the valid range of the exchange rate.
        /// </param>
        double? GetExchangeRateValue(string sourceCurrency, string targetCurrency, DateTime? referenceDate);

        /// <summary>
        /// Get exchange rate item from source currency to target currency on a given reference date.
        ///
        /// If the reference date is null, the current date will be used as reference date.
        /// </summary>
        /// <param name="sourceCurrency">
        /// The source Currency.
        /// </param>
        /// <param name="targetCurrency">
        /// The target Currency.
        /// </param>
        /// <param name="referenceDate">
        /// A date within the valid range of the exchange rate.
        /// </param>
        ExchangeRateItem GetExchangeRateItem(string sourceCurrency, string targetCurrency, DateTime? referenceDate);

        /// <summary>
        /// Copy all ranges.
        /// mode = "complete" copies all ranges to all curriencies.
        /// mode = "adjust" copies the ranges only from EUR to other curriencies that are adjusted to the range of EUR.
        /// </summary>
        CoreErrorInfo AddCopyRangeAll(string mode);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        ExchangeRateItem LoadByPrimaryKey(Guid primaryKey);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        ExchangeRateItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

        /// <summary>
        /// Saves the changes for the specified object.
        /// </summary>
        CoreErrorInfo Save(ExchangeRateItem exchangeRateItem);

        /// <summary>
        /// Saves the changes.
        /// </summary>
        CoreErrorInfo Save(IList<ExchangeRateItem> exchangeRateItem);
    }
}
