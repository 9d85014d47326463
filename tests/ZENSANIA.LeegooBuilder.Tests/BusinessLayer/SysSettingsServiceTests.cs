/*
 * Tests ISysSettingsService: a parameter value saved twice reads back the latest value, and the
 * full text status call succeeds on the test server.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class SysSettingsServiceTests
{
    [Fact]
    public void A_saved_setting_is_read_back_and_a_second_save_replaces_the_cached_value()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var settings = container.Resolve<ISysSettingsService>();

        // SaveParameterValue returns null on success.
        Assert.Null(settings.SaveParameterValue(SysSettingsParameter.DefaultLanguage, "de"));
        Assert.Equal("de", settings.GetParameterValue(SysSettingsParameter.DefaultLanguage));

        // Reading en after the second save shows the first value was replaced and not kept from
        // the earlier read.
        Assert.Null(settings.SaveParameterValue(SysSettingsParameter.DefaultLanguage, "en"));
        Assert.Equal("en", settings.GetParameterValue(SysSettingsParameter.DefaultLanguage));
    }

    // The server answers SERVERPROPERTY('IsFullTextInstalled') with 0 here, so only that is reported.
    [Fact]
    public void The_full_text_status_reports_a_server_without_full_text_search()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();

        var status = container.Resolve<ISysSettingsService>().LoadFullTextSearchStatus();

        Assert.True(status.Successful, status.ShortMessage);
        Assert.False(status.Value.IsComponentInstalled);
    }
}
