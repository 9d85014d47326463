/*
 * Tests ITelemetryService, with each test building its own TestDatabase and container. Durations
 * recorded under one context and name are folded into a global metric and, when asked for, into
 * per-host or per-user metrics. Clearing those metrics depends on a security claim. Each test
 * reads its results back through the same service that recorded them.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class TelemetryServiceTests
{
    [Fact]
    public void Recorded_durations_are_aggregated_globally_and_per_host()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var telemetry = container.Resolve<ITelemetryService>();

        // With the durations 10, 30 and 20, the total is 60, the minimum 10, the maximum 30, the
        // last value 20 and the average 60 / 3 = 20. The tuple below checks them in that order.
        foreach (var duration in new[] { 10, 30, 20 })
        {
            Assert.True(telemetry.RecordTelemetry(new RecordTelemetryParameters(TelemetryContext.ScriptExecution, "Run", "script run", duration, addPerHostMetrics: true)).Successful);
        }

        var summary = telemetry.GetMetricSummary(new GetMetricSummaryParameters(TelemetryContext.ScriptExecution, "Run"));
        Assert.True(summary.Successful, summary.ShortMessage);
        var global = summary.Value.GlobalMetric;
        Assert.Equal((3, 60, 10, 30, 20, 20), (global.TotalValues, global.TotalDuration, global.DurationMin, global.DurationMax, global.LastDuration, global.AverageDuration));
        // Per-host metrics are kept for the machine running the test, so Environment.MachineName
        // is the expected host.
        Assert.Equal(Environment.MachineName, summary.Value.PerHostMetric.RelatedHostName);
        Assert.Equal(3, summary.Value.PerHostMetric.TotalValues);
        // PerUserMetric stays null because no record in this test set addPerUserMetrics.
        Assert.Null(summary.Value.PerUserMetric);
        // Three recordings of one context and name give a telemetry count of 1 but two loaded
        // entries, and the test pins both numbers.
        Assert.Equal(1, telemetry.GetTelemetryCount().Value);
        var entries = telemetry.LoadTelemetryEntries(new LoadTelemetryEntriesParameters { LoadAllItems = true });
        Assert.True(entries.Successful, entries.ShortMessage);
        Assert.Equal(2, entries.Value.Length);
    }

    [Fact]
    public void Clearing_all_metrics_needs_the_clear_permission()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var telemetry = container.Resolve<ITelemetryService>();
        CustomTablesServiceTests.LogIn(container);
        Assert.True(telemetry.RecordTelemetry(new RecordTelemetryParameters(TelemetryContext.ScriptExecution, "Run", null, 10, addPerUserMetrics: true)).Successful);

        // The first login carries no claims, so ClearAllMetrics is refused and the recorded metric
        // survives.
        var refused = telemetry.ClearAllMetrics();
        Assert.False(refused.Successful);
        Assert.Contains("NotAllowedToClearMetrics", refused.ShortMessage);
        Assert.Equal(1, telemetry.GetTelemetryCount().Value);

        // Logging in again with the ClearMetrics claim lets the same call succeed and brings the
        // count to zero.
        CustomTablesServiceTests.LogIn(container, LeegooBuilderClaim.Create(() => SecurityAction.Metrics.ClearMetrics));
        Assert.True(telemetry.ClearAllMetrics().Successful);
        Assert.Equal(0, telemetry.GetTelemetryCount().Value);
    }
}
