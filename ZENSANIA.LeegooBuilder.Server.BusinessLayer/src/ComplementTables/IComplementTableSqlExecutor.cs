using System.Data;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ComplementTables;

/// <summary>
/// Innere Abstraktion für SQL-Ausführung der Ergänzungstabellen-Pipeline.
/// Public-API-frei gehalten, damit kein EF-/CodeFirst-Lock-in über die
/// bisherigen Methodensignaturen hinaus entsteht.
/// </summary>
internal interface IComplementTableSqlExecutor
{
    /// <summary>
    /// Statements are passed as finished SQL strings; the executor does not take parameters.
    /// </summary>
    int ExecuteNonQuery(string sql);
    IDataReader ExecuteReader(string sql);
    /// <summary>
    /// The timeout is applied to this command only.
    /// </summary>
    DataTable FillTable(string sql, int commandTimeout);
    /// <summary>
    /// Writes all rows of the table into the named destination table in one operation.
    /// </summary>
    void BulkWrite(string destinationTableName, DataTable dataTable);
}
