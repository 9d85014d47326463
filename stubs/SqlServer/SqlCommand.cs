// Stand-in for SqlClient's SqlCommand: runs the T-SQL text, rewritten by TSqlRewriter, as a SQLite command;
// parameters go over as SQLite values (Guid as upper-case text, as EF Core's SQLite provider stores it);
// a completed transaction is left off the command.
// A procedural batch goes to TSqlBatchRunner, which hands its plain statements back here one by one.
using System.Data;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace Microsoft.Data.SqlClient
{
    public class SqlCommand : DbCommand
    {
        private SqlConnection _connection;
        private SqlTransaction _transaction;
        private readonly SqlParameterCollection _parameters = new();

        public SqlCommand() { }

        public SqlCommand(string cmdText) => CommandText = cmdText;

        public SqlCommand(string cmdText, SqlConnection connection) : this(cmdText) => _connection = connection;

        public SqlCommand(string cmdText, SqlConnection connection, SqlTransaction transaction) : this(cmdText, connection)
            => _transaction = transaction;

        public override string CommandText { get; set; } = string.Empty;
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new SqlConnection Connection { get => _connection; set => _connection = value; }

        protected override DbConnection DbConnection
        {
            get => _connection;
            set => _connection = (SqlConnection)value;
        }

        // As SqlClient does, a committed or rolled back transaction is left off the command.
        public new SqlTransaction Transaction
        {
            get => _transaction = _transaction?.Connection == null ? null : _transaction;
            set => _transaction = value;
        }

        protected override DbTransaction DbTransaction
        {
            get => Transaction;
            set => _transaction = (SqlTransaction)value;
        }

        public new SqlParameterCollection Parameters => _parameters;

        protected override DbParameterCollection DbParameterCollection => _parameters;

        public new SqlParameter CreateParameter() => new SqlParameter();

        protected override DbParameter CreateDbParameter() => CreateParameter();

        /// <summary>
        /// Empty in this stub, so a running command is not stopped, unlike SqlClient, which asks
        /// the server to cancel it.
        /// </summary>
        public override void Cancel() { }

        public override void Prepare() { }

        private SqliteCommand Build()
        {
            if (_connection == null)
                throw new InvalidOperationException("The command has no connection.");
            var text = CommandType == CommandType.StoredProcedure ? "EXEC " + CommandText : CommandText;
            // When the connection has an open transaction and none is set on the command, this
            // stub quietly uses the connection's transaction; SqlClient instead throws
            // InvalidOperationException, saying that the command needs a transaction while the
            // connection has a pending local transaction.
            var command = new SqliteCommand(TSqlRewriter.Rewrite(text), _connection)
            {
                CommandTimeout = CommandTimeout,
                Transaction = (Transaction ?? _connection.CurrentTransaction)?.Inner
            };
            foreach (SqlParameter parameter in _parameters)
            {
                var name = parameter.ParameterName.StartsWith("@") || parameter.ParameterName.StartsWith(":") || parameter.ParameterName.StartsWith("$")
                    ? parameter.ParameterName
                    : "@" + parameter.ParameterName;
                command.Parameters.AddWithValue(name, SqlParameter.ToSqlite(parameter.Value));
            }
            return command;
        }

        private T Run<T>(Func<SqliteCommand, T> action, T onReportedError)
        {
            using var command = Build();
            try
            {
                return action(command);
            }
            catch (SqliteException e)
            {
                var exception = new SqlException(e, _connection);
                if (_connection.OnError(exception))
                    return onReportedError;
                throw exception;
            }
        }

        // Set on the statements TSqlBatchRunner hands on: they go to SQLite as they are.
        internal bool Plain { get; set; }

        // A procedural batch (variables, control flow, cursors, #temp tables, dynamic SQL) runs in TSqlBatchRunner.
        private TSqlBatchRunner Batch() => Plain || CommandType != CommandType.Text || ChangeTracking.AnswersWhole(CommandText) ? null : TSqlBatchRunner.For(this);

        public override int ExecuteNonQuery() => Batch() is { } batch ? batch.NonQuery() : Run(c => c.ExecuteNonQuery(), -1);

        public override object ExecuteScalar()
        {
            if (Batch() is { } batch) return batch.Scalar();
            return Run(c =>
            {
                using var reader = new SqlDataReader(c.ExecuteReader(), _connection, CommandBehavior.Default);
                return reader.Read() && reader.FieldCount > 0 ? reader.GetValue(0) : null;
            }, null);
        }

        public new SqlDataReader ExecuteReader() => ExecuteReader(CommandBehavior.Default);

        public new SqlDataReader ExecuteReader(CommandBehavior behavior)
        {
            if (Batch() is { } batch) return batch.Reader(behavior);
            var command = Build();
            try
            {
                return new SqlDataReader(command.ExecuteReader(behavior & ~CommandBehavior.CloseConnection), _connection, behavior, command);
            }
            catch (SqliteException e)
            {
                command.Dispose();
                throw new SqlException(e, _connection);
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => ExecuteReader(behavior);
    }

    public class SqlParameterCollection : DbParameterCollection
    {
        private readonly List<SqlParameter> _items = new();

        public override int Count => _items.Count;
        public override object SyncRoot => _items;

        public SqlParameter Add(SqlParameter value)
        {
            _items.Add(value);
            return value;
        }

        public SqlParameter Add(string parameterName, SqlDbType sqlDbType) => Add(new SqlParameter(parameterName, sqlDbType));

        public SqlParameter AddWithValue(string parameterName, object value) => Add(new SqlParameter(parameterName, value));

        public void AddRange(SqlParameter[] values) => _items.AddRange(values);

        public override int Add(object value)
        {
            _items.Add((SqlParameter)value);
            return _items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (var value in values) Add(value);
        }

        public override void Clear() => _items.Clear();
        public override bool Contains(object value) => _items.Contains(value as SqlParameter);
        public override bool Contains(string value) => IndexOf(value) >= 0;
        public override void CopyTo(Array array, int index) => ((System.Collections.ICollection)_items).CopyTo(array, index);
        public override System.Collections.IEnumerator GetEnumerator() => _items.GetEnumerator();
        public override int IndexOf(object value) => _items.IndexOf(value as SqlParameter);

        public override int IndexOf(string parameterName)
            => _items.FindIndex(p => string.Equals(p.ParameterName.TrimStart('@'), parameterName?.TrimStart('@'), StringComparison.OrdinalIgnoreCase));

        public override void Insert(int index, object value) => _items.Insert(index, (SqlParameter)value);
        public override void Remove(object value) => _items.Remove(value as SqlParameter);
        public override void RemoveAt(int index) => _items.RemoveAt(index);
        public override void RemoveAt(string parameterName) => _items.RemoveAt(IndexOf(parameterName));
        protected override DbParameter GetParameter(int index) => _items[index];
        protected override DbParameter GetParameter(string parameterName) => _items[IndexOf(parameterName)];
        protected override void SetParameter(int index, DbParameter value) => _items[index] = (SqlParameter)value;
        protected override void SetParameter(string parameterName, DbParameter value) => _items[IndexOf(parameterName)] = (SqlParameter)value;

        public new SqlParameter this[int index] { get => _items[index]; set => _items[index] = value; }
        /// <summary>
        /// A name that is not in the collection gives index -1, so the list throws
        /// ArgumentOutOfRangeException here; SqlClient throws IndexOutOfRangeException for a
        /// parameter name it does not contain.
        /// </summary>
        public new SqlParameter this[string parameterName] { get => _items[IndexOf(parameterName)]; set => _items[IndexOf(parameterName)] = value; }
    }
}
