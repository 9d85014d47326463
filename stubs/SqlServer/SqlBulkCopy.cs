// Stand-in for SqlClient's SqlBulkCopy: writes the rows with one prepared INSERT inside a transaction
// (the caller's, or its own); columns match by the mappings given, else by position.
using System.Data;
using Microsoft.Data.Sqlite;

namespace Microsoft.Data.SqlClient
{
    [Flags]
    public enum SqlBulkCopyOptions
    {
        Default = 0,
        KeepIdentity = 1,
        CheckConstraints = 2,
        TableLock = 4,
        KeepNulls = 8,
        FireTriggers = 16,
        UseInternalTransaction = 32
    }

    public sealed class SqlBulkCopyColumnMapping
    {
        public SqlBulkCopyColumnMapping(string sourceColumn, string destinationColumn)
        {
            SourceColumn = sourceColumn;
            DestinationColumn = destinationColumn;
        }

        public string SourceColumn { get; set; }
        public string DestinationColumn { get; set; }
    }

    public sealed class SqlBulkCopyColumnMappingCollection : List<SqlBulkCopyColumnMapping>
    {
        public SqlBulkCopyColumnMapping Add(string sourceColumn, string destinationColumn)
        {
            var mapping = new SqlBulkCopyColumnMapping(sourceColumn, destinationColumn);
            Add(mapping);
            return mapping;
        }
    }

    public sealed class SqlBulkCopy : IDisposable
    {
        private readonly SqlConnection _connection;
        private readonly SqlTransaction _transaction;
        private readonly bool _ownsConnection;

        public SqlBulkCopy(SqlConnection connection) : this(connection, SqlBulkCopyOptions.Default, null) { }

        public SqlBulkCopy(string connectionString) : this(new SqlConnection(connectionString), SqlBulkCopyOptions.Default, null)
            => _ownsConnection = true;

        /// <summary>
        /// The copyOptions argument is ignored here, so KeepIdentity, TableLock, CheckConstraints,
        /// FireTriggers, KeepNulls and UseInternalTransaction change nothing, unlike SqlClient,
        /// which applies them to the copy.
        /// </summary>
        public SqlBulkCopy(SqlConnection connection, SqlBulkCopyOptions copyOptions, SqlTransaction externalTransaction)
        {
            _connection = connection ?? throw new ArgumentNullException(nameof(connection));
            _transaction = externalTransaction;
        }

        public string DestinationTableName { get; set; }
        public int BulkCopyTimeout { get; set; } = 30;
        /// <summary>
        /// BatchSize is stored but never read in this stub: every row goes through one INSERT loop,
        /// unlike SqlClient, which sends and commits rows in batches of this size.
        /// </summary>
        public int BatchSize { get; set; }
        public SqlBulkCopyColumnMappingCollection ColumnMappings { get; } = new();

        public void WriteToServer(DataTable table)
        {
            using var reader = table.CreateDataReader();
            WriteToServer(reader);
        }

        public void WriteToServer(IDataReader reader)
        {
            bool opened = _connection.State != ConnectionState.Open;
            if (opened) _connection.Open();
            try
            {
                // Only the last dotted part of DestinationTableName is kept, so a schema or
                // database prefix is dropped; SqlClient writes to the table in the named schema.
                var table = DestinationTableName.Split('.').Last().Trim().Trim('[', ']', '"');
                var sourceNames = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToList();
                var pairs = ColumnMappings.Count > 0
                    ? ColumnMappings.Select(m => (Source: sourceNames.FindIndex(n => n.Equals(m.SourceColumn, StringComparison.OrdinalIgnoreCase)), Target: m.DestinationColumn)).ToList()
                    : DestinationColumns(table).Take(reader.FieldCount).Select((name, i) => (Source: i, Target: name)).ToList();
                var missing = pairs.FirstOrDefault(p => p.Source < 0);
                if (missing.Target != null)
                    throw new InvalidOperationException("The given ColumnMapping does not match up with any column in the source or destination: " + missing.Target);

                var own = _transaction == null && _connection.CurrentTransaction == null ? _connection.BeginTransaction() : null;
                var transaction = own ?? _transaction ?? _connection.CurrentTransaction;
                try
                {
                    using var insert = new SqliteCommand(
                        "INSERT INTO \"" + table + "\" (" + string.Join(", ", pairs.Select(p => "\"" + p.Target + "\"")) + ") VALUES ("
                        + string.Join(", ", pairs.Select((p, i) => "@p" + i)) + ")", _connection, transaction.Inner);
                    insert.CommandTimeout = BulkCopyTimeout;
                    var parameters = pairs.Select((p, i) => insert.Parameters.AddWithValue("@p" + i, DBNull.Value)).ToList();
                    insert.Prepare();
                    while (reader.Read())
                    {
                        for (int i = 0; i < pairs.Count; i++)
                        {
                            parameters[i].Value = SqlParameter.ToSqlite(reader.GetValue(pairs[i].Source));
                        }
                        insert.ExecuteNonQuery();
                    }
                    own?.Commit();
                }
                catch (SqliteException e)
                {
                    own?.Rollback();
                    throw new SqlException(e, _connection);
                }
                finally
                {
                    own?.Dispose();
                }
            }
            finally
            {
                if (opened) _connection.Close();
            }
        }

        /// <summary>
        /// Both async overloads run the whole copy before returning an already completed task,
        /// unlike SqlClient, whose task completes only when the rows have been sent.
        /// </summary>
        public Task WriteToServerAsync(DataTable table)
        {
            WriteToServer(table);
            return Task.CompletedTask;
        }

        public Task WriteToServerAsync(IDataReader reader)
        {
            WriteToServer(reader);
            return Task.CompletedTask;
        }

        private List<string> DestinationColumns(string table)
        {
            var names = new List<string>();
            using var command = new SqliteCommand("SELECT name FROM pragma_table_info(@t) ORDER BY cid", _connection, _connection.CurrentTransaction?.Inner);
            command.Parameters.AddWithValue("@t", table);
            using var reader = command.ExecuteReader();
            while (reader.Read()) names.Add(reader.GetString(0));
            return names;
        }

        public void Close() => Dispose();

        public void Dispose()
        {
            if (_ownsConnection) _connection.Dispose();
        }
    }
}
