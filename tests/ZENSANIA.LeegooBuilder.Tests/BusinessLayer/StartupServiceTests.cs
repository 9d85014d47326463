/*
 * Checks startup on a fresh database: the requirements check passes, scripts are reported as
 * needing execution, ExecuteCsScripts succeeds, and afterwards none need execution.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class StartupServiceTests
{
    [Fact]
    public void A_fresh_database_passes_the_checks_and_runs_each_startup_script_once()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var startup = container.Resolve<IStartupService>();

        var requirements = startup.CheckDatabaseRequirements();
        Assert.True(requirements.Successful, requirements.ShortMessage);
        Assert.True(startup.CheckIfScriptsNeedExecution().Value);

        var run = startup.ExecuteCsScripts();
        Assert.True(run.Successful, run.ShortMessage + " " + run.DetailedMessage + " " + run.Exception);
        // One successful run switches the check to false.
        Assert.False(startup.CheckIfScriptsNeedExecution().Value);
    }
}
