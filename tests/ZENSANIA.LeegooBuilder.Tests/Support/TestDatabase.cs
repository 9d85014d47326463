using Microsoft.Data.SqlClient;
using Microsoft.Data.Sqlite;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.Start;

namespace ZENSANIA.LeegooBuilder.Tests.Support;

/// <summary>
/// A fresh database for one test, created from the start's schema in a folder of its own, and set as the
/// database of StaticData and DataRepository as the start sets it.
/// </summary>
public sealed class TestDatabase : IDisposable
{
    private readonly string _folder = Path.Combine(Path.GetTempPath(), "LeegooBuilderTests", Guid.NewGuid().ToString("N"));

    public TestDatabase()
    {
        SqlServerStandIn.DataFolder = _folder;
        ConnectionString = "Data Source=localhost;Initial Catalog=LeegooBuilder;Integrated Security=True";
        DatabaseSchema.CreateIfMissing(ConnectionString);
        StaticData.ConnectionString = ConnectionString;
        DataRepository.ChangeConnectionString(ConnectionString);
    }

    public string ConnectionString { get; }

    public void Dispose()
    {
        SqliteConnection.ClearAllPools();
        try { Directory.Delete(_folder, true); } catch (IOException) { }
    }
}
