/*
 * Starts the server in a fixed order: it reads appsettings.json from the program folder, creates
 * the database from its schema script when its file is absent, hands the connection string to the
 * static data access, builds the Autofac container, runs the database check and, when the check
 * says so, the startup scripts, then waits for Ctrl+C. The exit code tells where it stopped: 1
 * when the container cannot be built, 2 when the database requirements fail, 3 when the startup
 * scripts fail, 0 after a stop.
 */
using Autofac;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;
using ZENSANIA.LeegooBuilder.Server.Start;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

// The server's start: points the data access at the configured database, builds the container with the
// business layer module, runs the startup checks and scripts, then serves until stopped.
var settings = new ConfigurationBuilder().SetBasePath(AppContext.BaseDirectory).AddJsonFile("appsettings.json").Build();
var connectionString = settings.GetConnectionString("LeegooBuilder");
// A missing DataFolder setting becomes "data" under the program folder, and a relative one is
// resolved against that folder; it is set before the database file check below.
SqlServerStandIn.DataFolder = Path.GetFullPath(settings["DataFolder"] ?? "data", AppContext.BaseDirectory);
if (DatabaseSchema.CreateIfMissing(connectionString))
{
    Console.WriteLine("Created the database from " + DatabaseSchema.SchemaFile);
}

StaticData.ConnectionString = connectionString;
DataRepository.ChangeConnectionString(connectionString);

IContainer container;
try
{
    var builder = new ContainerBuilder();
    builder.RegisterModule<BusinessLayerContainerModule>();
    builder.RegisterType<NoClientCommunicationService>().As<IClientCommunicationService>();
    builder.RegisterType<ServerRuntimeInformation>().As<IRuntimeInformationService>();
    container = builder.Build();
}
catch (Exception exception)
{
    Console.Error.WriteLine("The server cannot start: " + exception.Message);
    return 1;
}

using (container)
{
    var startup = container.Resolve<IStartupService>();
    if (!Report("Database requirements", startup.CheckDatabaseRequirements()))
    {
        return 2;
    }

    var needed = startup.CheckIfScriptsNeedExecution();
    // needed.Value is read only after Report has seen the check succeed; when no scripts are
    // needed the condition is false and the start goes on without running them.
    if (Report("Startup scripts needed", needed) && needed.Value && !Report("Startup scripts", startup.ExecuteCsScripts()))
    {
        return 3;
    }

    Console.WriteLine("The server is running. Press Ctrl+C to stop.");
    var stopped = new ManualResetEventSlim();
    // Setting e.Cancel keeps Ctrl+C from ending the process at once, so Wait returns, the using
    // block disposes the container and the program exits with 0.
    Console.CancelKeyPress += (_, e) => { e.Cancel = true; stopped.Set(); };
    stopped.Wait();
    return 0;
}

static bool Report(string step, OperationResult result)
{
    Console.WriteLine(step + ": " + (result.Successful ? "ok" : "failed: " + result.ShortMessage));
    return result.Successful;
}
