/*
 * Carries a list of exchange rate items and a language string for an exchange rate import.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    public class ImportExchangeRatesArgs
    {
        public List<ExchangeRateItem> CurrencyExchangeItems { get; set; }

        public string Language { get; set; }
    }
}
