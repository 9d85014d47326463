/*
 * Looks up a currency's exchange rate in the periods-of-validity list by its internal id, falling
 * back to the given default rate when the list is null or has no entry, then optionally inverts
 * and rounds it. Any exception is returned as an Error result.
 */
using System;
using System.Linq;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Currency
{
    public partial class CurrencyService
    {
        public Result<double> GetMasterSalesPartnerCurrencyExchangeRateByInternalCurrencyId(IClientCommunicationService client, Guid internalCurrencyId, int decimals, double defaultRate, bool inverse)
        {
            try
            {
                var item = GetPeriodOfValidityList()?.FirstOrDefault(x => x.ExchangeRateID == internalCurrencyId);
                var rate = item?.ExchangeRate ?? defaultRate;
                // A zero rate is not inverted and stays 0. For example, a rate of 4 with inverse
                // set gives 0.25; with 2 decimals it is still 0.25.
                if (inverse && rate != 0)
                {
                    rate = 1 / rate;
                }
                return new Ok<double>(decimals > 0 ? Math.Round(rate, decimals) : rate);
            }
            catch (Exception e)
            {
                return new Error<double>(e);
            }
        }
    }
}
