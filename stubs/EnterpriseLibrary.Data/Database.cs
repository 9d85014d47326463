// Stand-in for Enterprise Library's Database: builds commands and runs them through ADO.NET on connections
// made from a DbProviderFactory (or, in a derived class, from its own CreateConnection).
using System.Data;
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public class Database
    {
        private readonly DbProviderFactory _dbProviderFactory;

        public Database(string connectionString, DbProviderFactory dbProviderFactory)
        {
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentException("The connection string is empty.", nameof(connectionString));
            ConnectionString = connectionString;
            _dbProviderFactory = dbProviderFactory ?? throw new ArgumentNullException(nameof(dbProviderFactory));
        }

        protected Database(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentException("The connection string is empty.", nameof(connectionString));
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; }

        /// <summary>The connection string without user name and password.</summary>
        public string ConnectionStringWithoutCredentials
        {
            get
            {
                var builder = new DbConnectionStringBuilder { ConnectionString = ConnectionString };
                foreach (var key in new[] { "user id", "uid", "user", "password", "pwd" })
                    builder.Remove(key);
                return builder.ConnectionString;
            }
        }

        public virtual DbConnection CreateConnection()
        {
            var connection = _dbProviderFactory.CreateConnection();
            connection.ConnectionString = ConnectionString;
            return connection;
        }

        public DbCommand GetSqlStringCommand(string query)
        {
            if (string.IsNullOrEmpty(query))
                throw new ArgumentException("The query is empty.", nameof(query));
            return CreateCommand(CommandType.Text, query);
        }

        public void AddInParameter(DbCommand command, string name, DbType dbType, object value)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));
            var parameter = command.CreateParameter();
            parameter.ParameterName = BuildParameterName(name);
            parameter.DbType = dbType;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }

        // The SqlDbType form (SqlDatabase's in the library): the parameter carries the SQL Server type.
        public void AddInParameter(DbCommand command, string name, SqlDbType sqlDbType, object value)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));
            var parameter = new Microsoft.Data.SqlClient.SqlParameter(BuildParameterName(name), sqlDbType);
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }

        /// <summary>
        /// The name is used exactly as given, so it gets no prefix, even in the SqlDbType form; the
        /// library's SqlDatabase puts @ in front of a name that lacks it.
        /// </summary>
        protected virtual string BuildParameterName(string name) => name;

        public IDataReader ExecuteReader(DbCommand command)
        {
            // A command given an open connection (e.g. one holding temporary tables) runs on it and leaves it open.
            if (command.Connection != null && command.Connection.State == ConnectionState.Open)
                return command.ExecuteReader();
            // A command that already has a closed connection is opened on that connection here,
            // which is given this database's connection string if it has none; Enterprise
            // Library's Database instead runs the command on a new connection made from its own
            // connection string.
            var connection = OpenConnection(command);
            try
            {
                return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                connection.Close();
                throw;
            }
        }

        public IDataReader ExecuteReader(DbCommand command, DbTransaction transaction)
        {
            PrepareCommand(command, transaction);
            return command.ExecuteReader();
        }

        public IDataReader ExecuteReader(CommandType commandType, string commandText)
        {
            var command = CreateCommand(commandType, commandText);
            return ExecuteReader(command);
        }

        public IDataReader ExecuteReader(DbTransaction transaction, CommandType commandType, string commandText)
        {
            var command = CreateCommand(commandType, commandText);
            return ExecuteReader(command, transaction);
        }

        public object ExecuteScalar(DbCommand command) => Run(command, c => c.ExecuteScalar());

        public object ExecuteScalar(DbCommand command, DbTransaction transaction)
        {
            PrepareCommand(command, transaction);
            return command.ExecuteScalar();
        }

        public object ExecuteScalar(CommandType commandType, string commandText)
        {
            using var command = CreateCommand(commandType, commandText);
            return ExecuteScalar(command);
        }

        public object ExecuteScalar(DbTransaction transaction, CommandType commandType, string commandText)
        {
            using var command = CreateCommand(commandType, commandText);
            return ExecuteScalar(command, transaction);
        }

        public int ExecuteNonQuery(DbCommand command) => Run(command, c => c.ExecuteNonQuery());

        public int ExecuteNonQuery(DbCommand command, DbTransaction transaction)
        {
            PrepareCommand(command, transaction);
            return command.ExecuteNonQuery();
        }

        public int ExecuteNonQuery(CommandType commandType, string commandText)
        {
            using var command = CreateCommand(commandType, commandText);
            return ExecuteNonQuery(command);
        }

        public int ExecuteNonQuery(DbTransaction transaction, CommandType commandType, string commandText)
        {
            using var command = CreateCommand(commandType, commandText);
            return ExecuteNonQuery(command, transaction);
        }

        public DataSet ExecuteDataSet(DbCommand command)
        {
            var dataSet = new DataSet();
            using (var reader = ExecuteReader(command))
                Fill(dataSet, reader, "Table");
            return dataSet;
        }

        public DataSet ExecuteDataSet(DbCommand command, DbTransaction transaction)
        {
            var dataSet = new DataSet();
            LoadDataSet(command, dataSet, "Table", transaction);
            return dataSet;
        }

        public DataSet ExecuteDataSet(CommandType commandType, string commandText)
        {
            using var command = CreateCommand(commandType, commandText);
            return ExecuteDataSet(command);
        }

        public DataSet ExecuteDataSet(DbTransaction transaction, CommandType commandType, string commandText)
        {
            using var command = CreateCommand(commandType, commandText);
            return ExecuteDataSet(command, transaction);
        }

        // The first result fills tableName, further results tableName1, tableName2, ...
        public void LoadDataSet(DbCommand command, DataSet dataSet, string tableName, DbTransaction transaction)
        {
            if (dataSet == null)
                throw new ArgumentNullException(nameof(dataSet));
            using (var reader = ExecuteReader(command, transaction))
                Fill(dataSet, reader, tableName);
        }

        public DataAccessor<TResult> CreateSqlStringAccessor<TResult>(string sqlString, IRowMapper<TResult> rowMapper)
            => new SqlStringAccessor<TResult>(this, sqlString, null, rowMapper);

        public DataAccessor<TResult> CreateSqlStringAccessor<TResult>(string sqlString, IParameterMapper parameterMapper, IRowMapper<TResult> rowMapper)
            => new SqlStringAccessor<TResult>(this, sqlString, parameterMapper, rowMapper);

        public DataAccessor<TResult> CreateConSqlStringAccessor<TResult>(DbConnection connection, string sqlString, IRowMapper<TResult> rowMapper)
            => new SqlStringAccessor<TResult>(this, connection, sqlString, null, rowMapper);

        public DataAccessor<TResult> CreateConSqlStringAccessor<TResult>(DbConnection connection, string sqlString, IParameterMapper parameterMapper, IRowMapper<TResult> rowMapper)
            => new SqlStringAccessor<TResult>(this, connection, sqlString, parameterMapper, rowMapper);

        private DbCommand CreateCommand(CommandType commandType, string commandText)
        {
            DbCommand command;
            if (_dbProviderFactory != null)
            {
                command = _dbProviderFactory.CreateCommand();
            }
            else
            {
                // The command keeps the (closed) connection it was made from; it is opened when the command runs.
                command = CreateConnection().CreateCommand();
            }
            command.CommandType = commandType;
            command.CommandText = commandText;
            return command;
        }

        private DbConnection OpenConnection(DbCommand command)
        {
            var connection = command.Connection;
            if (connection == null)
            {
                connection = CreateConnection();
                command.Connection = connection;
            }
            else if (string.IsNullOrEmpty(connection.ConnectionString))
            {
                connection.ConnectionString = ConnectionString;
            }
            connection.Open();
            return connection;
        }

        private T Run<T>(DbCommand command, Func<DbCommand, T> action)
        {
            // Scalar and non-query calls keep a command's own connection in the same way as
            // ExecuteReader, which the library's Database does not.
            if (command.Connection != null && command.Connection.State == ConnectionState.Open)
                return action(command);
            var connection = OpenConnection(command);
            try
            {
                return action(command);
            }
            finally
            {
                connection.Close();
            }
        }

        private static void PrepareCommand(DbCommand command, DbTransaction transaction)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));
            if (transaction == null)
                throw new ArgumentNullException(nameof(transaction));
            command.Connection = transaction.Connection;
            command.Transaction = transaction;
        }

        private static void Fill(DataSet dataSet, IDataReader reader, string tableName)
        {
            var index = 0;
            do
            {
                if (reader.FieldCount == 0)
                    continue;
                var name = index == 0 ? tableName : tableName + index;
                index++;
                var table = dataSet.Tables.Contains(name) ? dataSet.Tables[name] : dataSet.Tables.Add(name);
                // Columns match by name; a repeated name (e.g. from a join) gets a number, as a data adapter does.
                var ordinals = new int[reader.FieldCount];
                var taken = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                for (var i = 0; i < reader.FieldCount; i++)
                {
                    var columnName = reader.GetName(i);
                    for (var n = 1; taken.Contains(columnName); n++)
                        columnName = reader.GetName(i) + n;
                    taken.Add(columnName);
                    if (!table.Columns.Contains(columnName))
                        table.Columns.Add(columnName, reader.GetFieldType(i));
                    ordinals[i] = table.Columns.IndexOf(columnName);
                }
                var values = new object[reader.FieldCount];
                table.BeginLoadData();
                while (reader.Read())
                {
                    reader.GetValues(values);
                    var row = table.NewRow();
                    for (var i = 0; i < values.Length; i++)
                        row[ordinals[i]] = values[i];
                    table.Rows.Add(row);
                }
                table.EndLoadData();
                table.AcceptChanges();
            }
            while (reader.NextResult());
        }
    }
}
