using Microsoft.Data.SqlClient;
using Microsoft.Data.Sqlite;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.Start;

namespace ZENSANIA.LeegooBuilder.Tests.Support;

/// <summary>
/// A fresh database for one test, created from the start's schema in a folder of its own (with its local assembly
/// cache), and set as the database of StaticData and DataRepository as the start sets it.
/// </summary>
public sealed class TestDatabase : IDisposable
{
    private readonly string _folder = Path.Combine(Path.GetTempPath(), "LeegooBuilderTests", Guid.NewGuid().ToString("N"));

    public TestDatabase()
    {
        SqlServerStandIn.DataFolder = _folder;
        // Compiled scripts and the dynamic entities assembly go beside the database, not into the machine's shared cache.
        StaticData.AppSettings.LocalAssemblyCacheFolder = Path.Combine(_folder, "LAC");
        ConnectionString = "Data Source=localhost;Initial Catalog=LeegooBuilder;Integrated Security=True";
        DatabaseSchema.CreateIfMissing(ConnectionString);
        StaticData.ConnectionString = ConnectionString;
        DataRepository.ChangeConnectionString(ConnectionString);
    }

    public string ConnectionString { get; }

    /// <summary>Runs one statement on this database with its values as parameters, e.g. to lay out a test's data.</summary>
    public void Execute(string sql, params (string Name, object Value)[] parameters)
    {
        using var connection = new SqlConnection(ConnectionString);
        connection.Open();
        using var command = new SqlCommand(sql, connection);
        foreach (var (name, value) in parameters)
        {
            command.Parameters.AddWithValue(name, value);
        }

        command.ExecuteNonQuery();
    }

    public void Dispose()
    {
        SqliteConnection.ClearAllPools();
        try { Directory.Delete(_folder, true); } catch (IOException) { }
    }
}
