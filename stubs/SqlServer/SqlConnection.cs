// Stand-in for SqlClient's SqlConnection: a SQLite connection to the file of the connection string's
// Initial Catalog (see SqlServerStandIn). Data Source and security settings are read but need no server.
// Opening registers the server's functions (SqlServerStandIn) and the xml type's methods (SqlXmlMethods).
using System.Data;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace Microsoft.Data.SqlClient
{
    public class SqlConnection : SqliteConnection
    {
        private string _sqlServerConnectionString = string.Empty;
        private string _catalog = "master";
        private int _connectTimeout = 15;

        public SqlConnection() { }

        public SqlConnection(string connectionString) => ConnectionString = connectionString;

        public event SqlInfoMessageEventHandler InfoMessage;

        public bool FireInfoMessageEventOnUserErrors { get; set; }

        /// <summary>The SQL Server form given; ConnectionString holds the SQLite form EF Core reads.</summary>
        public string SqlServerConnectionString => _sqlServerConnectionString;

        public override string ConnectionString
        {
            get => base.ConnectionString;
            set
            {
                value ??= string.Empty;
                var sqlite = new SqliteConnectionStringBuilder();
                if (value.Length > 0 && (value.Contains("Initial Catalog", StringComparison.OrdinalIgnoreCase)
                                         || value.Contains("Database", StringComparison.OrdinalIgnoreCase)
                                         || value.Contains("Server", StringComparison.OrdinalIgnoreCase)
                                         || value.Contains("Integrated Security", StringComparison.OrdinalIgnoreCase)))
                {
                    var builder = new SqlConnectionStringBuilder(value);
                    _sqlServerConnectionString = value;
                    _catalog = string.IsNullOrEmpty(builder.InitialCatalog) ? "master" : builder.InitialCatalog;
                    _connectTimeout = builder.ConnectTimeout;
                    sqlite.DataSource = SqlServerStandIn.FileFor(_catalog);
                    sqlite.DefaultTimeout = _connectTimeout;
                    base.ConnectionString = sqlite.ToString();
                }
                else
                {
                    // Already the SQLite form (EF Core copies it), keep the catalog name of the file.
                    base.ConnectionString = value;
                    if (value.Length > 0)
                    {
                        sqlite.ConnectionString = value;
                        _catalog = Path.GetFileNameWithoutExtension(sqlite.DataSource);
                    }
                }
            }
        }

        public override string Database => _catalog;

        public int ConnectionTimeout => _connectTimeout;

        public override void Open()
        {
            base.Open();
            SqlServerStandIn.Prepare(this, _catalog);
            SqlXmlMethods.Register(this);
            DropTempTables();
        }

        // SQL Server drops a session's #temp tables when it ends and resets a pooled connection before reuse;
        // the pooled SQLite handle keeps its TEMP tables, so they go when the handle is opened again.
        private void DropTempTables()
        {
            var names = new List<string>();
            using (var command = new SqliteCommand("SELECT name FROM temp.sqlite_schema WHERE type = 'table' AND name LIKE '#%'", this))
            using (var reader = command.ExecuteReader())
                while (reader.Read()) names.Add(reader.GetString(0));
            foreach (var name in names)
            {
                using var drop = new SqliteCommand("DROP TABLE temp.\"" + name.Replace("\"", "\"\"") + "\"", this);
                drop.ExecuteNonQuery();
            }
        }

        public override Task OpenAsync(CancellationToken cancellationToken)
        {
            Open();
            return Task.CompletedTask;
        }

        public new SqlCommand CreateCommand() => new SqlCommand { Connection = this };

        // SQL Server's "Columns" schema collection (restrictions: catalog, schema, table, column), read from the
        // INFORMATION_SCHEMA view of the stand-in; other collections are SQLite's.
        public override DataTable GetSchema(string collectionName, string[] restrictionValues)
        {
            if (!string.Equals(collectionName, "Columns", StringComparison.OrdinalIgnoreCase))
                return base.GetSchema(collectionName, restrictionValues);
            using var command = CreateCommand();
            command.CommandText = "SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE (@table IS NULL OR TABLE_NAME = @table) AND (@column IS NULL OR COLUMN_NAME = @column)";
            command.Parameters.AddWithValue("@table", (object)restrictionValues?.ElementAtOrDefault(2) ?? DBNull.Value);
            command.Parameters.AddWithValue("@column", (object)restrictionValues?.ElementAtOrDefault(3) ?? DBNull.Value);
            var table = new DataTable(collectionName);
            using var reader = command.ExecuteReader();
            for (int i = 0; i < reader.FieldCount; i++) table.Columns.Add(reader.GetName(i), typeof(object));
            var values = new object[reader.FieldCount];
            while (reader.Read())
            {
                reader.GetValues(values);
                table.Rows.Add(values);
            }
            return table;
        }

        protected override DbCommand CreateDbCommand() => CreateCommand();

        public new SqlTransaction BeginTransaction() => BeginTransaction(IsolationLevel.Unspecified);

        public new SqlTransaction BeginTransaction(IsolationLevel isolationLevel)
            => new SqlTransaction(this, base.BeginTransaction(isolationLevel, deferred: false));

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => BeginTransaction(isolationLevel);

        internal SqlTransaction CurrentTransaction { get; set; }

        internal bool OnError(SqlException exception)
        {
            if (!FireInfoMessageEventOnUserErrors || InfoMessage == null)
                return false;
            InfoMessage(this, new SqlInfoMessageEventArgs(exception));
            return true;
        }
    }
}
