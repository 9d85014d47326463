/*
 * Runs complement-table SQL. Plain statements and readers go through one DirectDBAccess held for
 * the executor's lifetime, while table fills and bulk writes each open their own SqlConnection
 * from the repository's connection string and dispose it on return, so a filled DataTable is
 * usable with no connection.
 */
using System.Data;
using Microsoft.Data.SqlClient;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ComplementTables
{
    internal sealed class DirectDbComplementTableSqlExecutor : IComplementTableSqlExecutor
    {
        private readonly DirectDBAccess _directDbAccess = new DirectDBAccess(600);

        public int ExecuteNonQuery(string sql)
        {
            return _directDbAccess.ExecuteNonQuery(sql);
        }

        public IDataReader ExecuteReader(string sql)
        {
            return _directDbAccess.ExecuteReader(sql);
        }

        public DataTable FillTable(string sql, int commandTimeout)
        {
            using var connection = new SqlConnection(DataRepository.Provider.ConnectionString);
            using var command = new SqlCommand(sql, connection);
            // This timeout applies only to this fill query, not to the shared DirectDBAccess.
            command.CommandTimeout = commandTimeout;
            using var adapter = new SqlDataAdapter(command);
            var dataTable = new DataTable();
            connection.Open();
            adapter.Fill(dataTable);
            return dataTable;
        }

        public void BulkWrite(string destinationTableName, DataTable dataTable)
        {
            using var connection = new SqlConnection(DataRepository.Provider.ConnectionString);
            connection.Open();
            // With no column mappings set, SqlBulkCopy matches DataTable columns to destination
            // columns by ordinal position.
            using var bulkCopy = new SqlBulkCopy(connection);
            bulkCopy.DestinationTableName = destinationTableName;
            bulkCopy.WriteToServer(dataTable);
        }
    }
}
