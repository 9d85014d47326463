/*
 * Declares the currency contract for listing exchange rates and their validity periods per source
 * currency, creating and saving rate ranges, and importing rates. It also looks up a rate or rate
 * item between two currencies for an optional reference date. Saves report through CoreErrorInfo
 * and imports through OperationResult.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    public interface ICurrencyService
    {
        ExchangeRates GetPeriodOfValidityList();

        /// <summary>The rate of the exchange rate row with the given id, rounded to <paramref name="decimals"/> places (inverted if asked); <paramref name="defaultRate"/> when there is none.</summary>
        ZENSANIA.DataTransfer.DTO.Common.Result<double> GetMasterSalesPartnerCurrencyExchangeRateByInternalCurrencyId(ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.IClientCommunicationService client, Guid internalCurrencyId, int decimals, double defaultRate, bool inverse);
        /// <summary>
        /// dateFrom and dateTo are both nullable, so either bound can be left open.
        /// </summary>
        ExchangeRates GetExchangeRates(string sourceCurrency, DateTime? dateFrom, DateTime? dateTo);
        ExchangeRateItem NewExchangeRateRange(string sourceCurrency);
        CoreErrorInfo SaveExchangeRateRange(IList<ExchangeRateItem> ranges);
        /// <summary>
        /// The result is a double?, so callers have to handle null; referenceDate is nullable as
        /// well.
        /// </summary>
        double? GetExchangeRateValue(string sourceCurrency, string targetCurrency, DateTime? referenceDate);
        ExchangeRateItem GetExchangeRateItem(string sourceCurrency, string targetCurrency, DateTime? referenceDate);
        /// <summary>
        /// mode is passed as a plain string.
        /// </summary>
        CoreErrorInfo AddCopyRangeAll(string mode);
        OperationResult ImportExchangeRates(ImportExchangeRatesArgs args);
    }
}
