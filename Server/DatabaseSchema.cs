using Microsoft.Data.SqlClient;

namespace ZENSANIA.LeegooBuilder.Server.Start;

/// <summary>
/// Creates the database of a connection string from Database/schema.sql where its file does not exist yet.
/// </summary>
public static class DatabaseSchema
{
    public static string SchemaFile => Path.Combine(AppContext.BaseDirectory, "Database", "schema.sql");

    /// <returns>True when the database was created.</returns>
    public static bool CreateIfMissing(string connectionString)
    {
        var catalog = new SqlConnectionStringBuilder(connectionString).InitialCatalog;
        if (File.Exists(SqlServerStandIn.FileFor(catalog)))
        {
            return false;
        }

        using var connection = new SqlConnection(connectionString);
        connection.Open();
        using var command = connection.CreateCommand();
        command.CommandText = File.ReadAllText(SchemaFile);
        command.ExecuteNonQuery();
        return true;
    }
}
