/*
 * Saves an EUR to USD exchange rate for one date range through WithRange, then checks the lookups
 * by date, the listing by period and the template for a new range. Dates outside the range give
 * null. The listing test first registers EUR and USD as currency codes.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class CurrencyServiceTests
{
    /// <summary>
    /// Wraps one EUR to USD rate in a range item with the same dates and saves it, and a non-null
    /// result fails the test with its text.
    /// </summary>
    private static ICurrencyService WithRange(IContainer container, DateTime from, DateTime to, double rate)
    {
        var currency = container.Resolve<ICurrencyService>();
        var range = new ExchangeRateItem { DateFrom = from, DateTo = to, ExchangeRates = new ExchangeRates() };
        range.ExchangeRates.Add(new ExchangeRateItem { SourceCurrency = "EUR", DestinationCurrency = "USD", DateFrom = from, DateTo = to, ExchangeRate = rate });
        var error = currency.SaveExchangeRateRange(new List<ExchangeRateItem> { range });
        Assert.True(error == null, error?.ToString());
        return currency;
    }

    [Fact]
    public void A_saved_range_gives_its_rate_for_a_date_inside_it_and_the_same_currency_gives_one()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var currency = WithRange(container, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31), 1.08);

        Assert.Equal(1.08, currency.GetExchangeRateValue("EUR", "USD", new DateTime(2024, 6, 15)));
        // Converting a currency into itself gives 1, even though no rate is saved for that pair.
        Assert.Equal(1, currency.GetExchangeRateValue("EUR", "EUR", new DateTime(2024, 6, 15)));
    }

    [Fact]
    public void A_date_outside_every_range_gives_no_rate()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var currency = WithRange(container, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31), 1.08);

        // Each date lies one day outside the range, one after its end and one before its start.
        Assert.Null(currency.GetExchangeRateValue("EUR", "USD", new DateTime(2025, 1, 1)));
        Assert.Null(currency.GetExchangeRateItem("EUR", "USD", new DateTime(2023, 12, 31)));
    }

    [Fact]
    public void The_rates_of_a_saved_range_are_listed_for_its_period_and_a_new_range_opens_today()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        TestUsers.LogIn(container);
        var sysCodes = container.Resolve<ISysCodesService>();
        foreach (var (code, name) in new[] { (1, "EUR"), (2, "USD") })
        {
            // Each WAEHRUNG code, 1 for EUR and 2 for USD, gets its currency name as short text in
            // every entry of the group.
            var group = sysCodes.NewSysCodeItemDataGroup("WAEHRUNG", false, code, code);
            foreach (var item in group.DicOfSysCodes.Values) item.ShortText = name;
            sysCodes.Save(new SysCodesDataGroup(new[] { group }));
        }
        var (from, to) = (new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));
        var currency = WithRange(container, from, to, 1.08);

        var rate = Assert.Single(currency.GetExchangeRates("EUR", from, to));
        Assert.Equal(("USD", 1.08), (rate.DestinationCurrency, rate.ExchangeRate));
        // A period that differs from the saved range still lists USD, but without a rate.
        Assert.Null(Assert.Single(currency.GetExchangeRates("EUR", from, new DateTime(2024, 6, 30))).ExchangeRate);
        var range = currency.NewExchangeRateRange("EUR");
        // A new range starts today for the given source currency and lists USD, the only other
        // currency code, as its destination.
        Assert.Equal((DateTime.Today, "EUR"), (range.DateFrom, range.SourceCurrency));
        Assert.Equal("USD", Assert.Single(range.ExchangeRates).DestinationCurrency);
    }
}
