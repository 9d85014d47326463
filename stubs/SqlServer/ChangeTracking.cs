// Stand-in for the SQL Server instance's server-level answers and its change tracking, on the SQLite files:
// SERVERPROPERTY (HostName is this machine); every catalog file of the data folder is a row of sys.databases,
// DB_ID gives each a fixed id, CREATE / DROP DATABASE make and remove a file, other ALTER DATABASE options,
// USE, SET ANSI_NULLS / QUOTED_IDENTIFIER and the backup history
// are accepted without effect, TRUNCATE TABLE deletes the rows; the DefaultData
// path read by xp_instance_regread is the data folder; sys.allocation_units gives a table's size
// in 8 KB pages, counting 200 bytes a row; ALTER TABLE … ADD CONSTRAINT writes a DEFAULT or a FOREIGN KEY into the
// table's stored definition and makes a UNIQUE one a unique index, … CHECK CONSTRAINT is accepted, … DROP CONSTRAINT of the
// table's primary key is accepted (SQLite keeps a table's key; the travel-mode code drops the table next).
// EXEC sp_rename 'T.column', 'new', 'COLUMN' renames the column; ALTER TABLE … ALTER COLUMN puts the new definition into the
// table's stored definition (the values stay as SQLite keeps them).
// EXEC sp_fkeys 'name' lists the foreign keys that reference the table of that name, as SQL Server does: the name is one
// part, so 'dbo.T' names no table and gives no rows.
// Change tracking works for real: ALTER DATABASE … SET CHANGE_TRACKING keeps the database's settings and version in
// standin_change_tracking_databases; ALTER TABLE … ENABLE CHANGE_TRACKING gives the table triggers that count the
// version up for each changed row and note the row's primary key, operation and version in standin_change_tracking;
// CHANGE_TRACKING_CURRENT_VERSION(), CHANGE_TRACKING_MIN_VALID_VERSION(), CHANGETABLE(CHANGES t, v) (rows changed
// after v: I inserted since, U updated, D deleted) and sys.change_tracking_tables / _databases read them.
// The stand-in's own tables, views and triggers are named standin_*, which the catalog views leave out.
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace Microsoft.Data.SqlClient
{
    public static partial class SqlServerStandIn
    {
        /// <summary>The machine the stand-in's server runs on, as SERVERPROPERTY('MachineName') / ('ServerName') give it:
        /// the SQLSERVER_STANDIN_HOST environment variable, else this machine's name.</summary>
        public static string HostName { get; set; } = Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_HOST") ?? Environment.MachineName;
    }

    internal static class ChangeTracking
    {
        private const string Tables = @"
CREATE TABLE IF NOT EXISTS main.standin_change_tracking_databases (version bigint NOT NULL, retention_period int, retention_period_units tinyint, is_auto_cleanup_on bit);
CREATE TABLE IF NOT EXISTS main.standin_change_tracking_tables (table_name nvarchar(128) COLLATE NOCASE PRIMARY KEY, begin_version bigint, min_valid_version bigint, is_track_columns_updated_on bit);
CREATE TABLE IF NOT EXISTS main.standin_change_tracking (table_name nvarchar(128) COLLATE NOCASE, pk, operation nchar(1), version bigint, creation_version bigint, PRIMARY KEY (table_name, pk));
CREATE TEMP TABLE IF NOT EXISTS standin_catalogs (database_id smallint, name nvarchar(128));
CREATE TEMP TABLE IF NOT EXISTS standin_table_sizes (object_id int, total_pages bigint, size_kb bigint);
DELETE FROM standin_catalogs;
CREATE TEMP VIEW IF NOT EXISTS sys_change_tracking_databases AS
  SELECT d.database_id, t.is_auto_cleanup_on, t.retention_period, t.retention_period_units,
         CASE t.retention_period_units WHEN 1 THEN 'MINUTES' WHEN 2 THEN 'HOURS' ELSE 'DAYS' END AS retention_period_units_desc
  FROM main.standin_change_tracking_databases t JOIN standin_catalogs d ON d.name = db_name() COLLATE NOCASE;
CREATE TEMP VIEW IF NOT EXISTS restorehistory AS
  SELECT NULL AS restore_history_id, NULL AS restore_date, NULL AS destination_database_name, NULL AS user_name WHERE 0;
CREATE TEMP VIEW IF NOT EXISTS sys_filegroups AS SELECT 'PRIMARY' AS name, 1 AS data_space_id, 1 AS is_default;";

        // Made after the catalog views, which they read.
        private const string Views = @"
CREATE TEMP VIEW IF NOT EXISTS sys_change_tracking_tables AS
  SELECT o.object_id, c.is_track_columns_updated_on, c.min_valid_version, c.begin_version, c.min_valid_version AS cleanup_version
  FROM main.standin_change_tracking_tables c JOIN sys_objects o ON o.type = 'U' AND o.name = c.table_name COLLATE NOCASE;
CREATE TEMP VIEW IF NOT EXISTS sys_partitions AS SELECT object_id AS partition_id, object_id, 1 AS partition_number, 0 AS rows FROM sys_tables;
CREATE TEMP VIEW IF NOT EXISTS sys_allocation_units AS
  SELECT object_id AS container_id, 1 AS type, total_pages, total_pages AS used_pages, total_pages AS data_pages FROM standin_table_sizes;";

        internal static void Prepare(SqliteConnection connection, string catalog)
        {
            connection.CreateFunction("serverproperty", (string name) => ServerProperty(name));
            connection.CreateFunction("db_id", () => DatabaseId(catalog));
            connection.CreateFunction("db_id", (string name) => (int?)DatabaseId(name));
            connection.CreateFunction("standin_data_folder", () => SqlServerStandIn.DataFolder);
            connection.CreateFunction("standin_create_database", (string name) => Listed(connection, name, CreateDatabase(name)));
            connection.CreateFunction("standin_drop_database", (string name) => Listed(connection, name, DropDatabase(name)));
            connection.CreateFunction("standin_add_default", (string table, string column, string value) => AddToTable(connection, table, column, "DEFAULT (" + TSqlRewriter.Rewrite(value) + ")"));
            connection.CreateFunction("standin_add_constraint", (string table, string definition) => AddToTable(connection, table, null, TSqlRewriter.Rewrite(definition)));
            connection.CreateFunction("standin_alter_column", (string table, string column, string definition) => AddToTable(connection, table, column,
                Regex.Replace(TSqlRewriter.Rewrite($"ALTER TABLE {Quote(table)} ADD {Quote(column)} {definition}"), @"^.*?\bADD\s+", "", Options), replace: true));
            connection.CreateFunction("standin_table_pages", (string table) => ((long)Scalar(connection, $"SELECT COUNT(*) FROM {Quote(table)}", table) * RowBytes + 8191) / 8192);
            connection.CreateFunction("standin_drop_constraint", (string table, string name) => DropConstraint(connection, table, name));
            connection.CreateFunction("standin_enable_change_tracking", (string table) => EnableTable(connection, table));
            connection.CreateFunction("standin_disable_change_tracking", (string table) => DisableTable(connection, table));
            using var command = connection.CreateCommand();
            command.CommandText = Tables;
            command.ExecuteNonQuery();
            command.CommandText = "INSERT INTO standin_catalogs VALUES (@id, @name)";
            var names = Directory.GetFiles(SqlServerStandIn.DataFolder, "*.db").Select(Path.GetFileNameWithoutExtension)
                .Append("master").Append(catalog).Distinct(StringComparer.OrdinalIgnoreCase);
            foreach (var name in names)
            {
                command.Parameters.Clear();
                command.Parameters.AddWithValue("@id", DatabaseId(name));
                command.Parameters.AddWithValue("@name", name);
                command.ExecuteNonQuery();
            }
        }

        internal static void PrepareViews(SqliteConnection connection)
        {
            using var command = connection.CreateCommand();
            command.CommandText = Views;
            command.ExecuteNonQuery();
        }

        private const long RowBytes = 200;

        private static object ServerProperty(string name) => name?.ToLowerInvariant() switch
        {
            "machinename" or "servername" or "computernamephysicalnetbios" => SqlServerStandIn.HostName,
            "edition" => "Developer Edition (64-bit)",
            "productversion" => "16.0.1000.6",
            "productlevel" => "RTM",
            "productmajorversion" => "16",
            "productminorversion" => "0",
            "engineedition" => 3,
            "collation" => "Latin1_General_CI_AS",
            "isclustered" or "isintegratedsecurityonly" or "isfulltextinstalled" or "issingleuser" => 0,
            _ => null
        };

        // master is 1, as on SQL Server; every other catalog a fixed number from its name.
        private static short DatabaseId(string name)
        {
            if (string.IsNullOrEmpty(name)) return 0;
            if (name.Equals("master", StringComparison.OrdinalIgnoreCase)) return 1;
            int hash = 17;
            foreach (char c in name.ToLowerInvariant()) hash = (hash * 31 + c) % 32000;
            return (short)(5 + hash);
        }

        private static bool CreateDatabase(string name)
        {
            var file = SqlServerStandIn.FileFor(name);
            if (File.Exists(file))
                throw new InvalidOperationException($"Database '{name}' already exists. Choose a different database name.");
            using (var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file }.ToString()))
                connection.Open();
            SqliteConnection.ClearPool(new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file }.ToString()));
            return true;
        }

        // The connection's sys.databases follows its own CREATE / DROP DATABASE at once (others on their next open).
        private static int Listed(SqliteConnection connection, string name, bool created)
        {
            using var command = connection.CreateCommand();
            command.CommandText = created ? "INSERT INTO standin_catalogs VALUES (@id, @name)" : "DELETE FROM standin_catalogs WHERE name = @name COLLATE NOCASE";
            command.Parameters.AddWithValue("@id", DatabaseId(name));
            command.Parameters.AddWithValue("@name", name);
            command.ExecuteNonQuery();
            return 1;
        }

        private static bool DropDatabase(string name)
        {
            var file = SqlServerStandIn.FileFor(name);
            if (!File.Exists(file))
                throw new InvalidOperationException($"Cannot drop the database '{name}', because it does not exist or you do not have permission.");
            SqliteConnection.ClearPool(new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, DefaultTimeout = 15 }.ToString()));
            SqliteConnection.ClearPool(new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file }.ToString()));
            File.Delete(file);
            return false;
        }

        // The table's triggers note each changed row under its primary key, counting the database's version up.
        private static int EnableTable(SqliteConnection connection, string table)
        {
            var pk = (string)Scalar(connection, "SELECT name FROM pragma_table_info(@t) WHERE pk = 1", table)
                     ?? throw new InvalidOperationException($"Cannot enable change tracking on table '{table}'. Change tracking requires a primary key on the table.");
            if (Scalar(connection, "SELECT version FROM standin_change_tracking_databases", table) == null)
                throw new InvalidOperationException($"Change tracking must be enabled on database '{connection.Database}' before it can be enabled on table '{table}'.");
            string t = Quote(table), p = Quote(pk), n = "'" + table.Replace("'", "''") + "'";
            const string next = "UPDATE standin_change_tracking_databases SET version = version + 1; INSERT INTO standin_change_tracking (table_name, pk, operation, version, creation_version) SELECT ";
            Execute(connection, $@"
INSERT INTO standin_change_tracking_tables SELECT {n}, version, version, 1 FROM standin_change_tracking_databases;
CREATE TRIGGER {Quote("standin_ct_" + table + "_i")} AFTER INSERT ON {t} BEGIN {next}{n}, NEW.{p}, 'I', version, version FROM standin_change_tracking_databases WHERE 1
  ON CONFLICT (table_name, pk) DO UPDATE SET operation = 'I', version = excluded.version, creation_version = excluded.version; END;
CREATE TRIGGER {Quote("standin_ct_" + table + "_u")} AFTER UPDATE ON {t} BEGIN {next}{n}, NEW.{p}, 'U', version, NULL FROM standin_change_tracking_databases WHERE 1
  ON CONFLICT (table_name, pk) DO UPDATE SET operation = CASE operation WHEN 'D' THEN 'U' ELSE operation END, version = excluded.version; END;
CREATE TRIGGER {Quote("standin_ct_" + table + "_d")} AFTER DELETE ON {t} BEGIN {next}{n}, OLD.{p}, 'D', version, NULL FROM standin_change_tracking_databases WHERE 1
  ON CONFLICT (table_name, pk) DO UPDATE SET operation = 'D', version = excluded.version; END;
CREATE VIEW {Quote("standin_changes_" + table)} AS SELECT pk AS {p}, version AS SYS_CHANGE_VERSION, creation_version AS SYS_CHANGE_CREATION_VERSION,
  operation AS standin_operation, NULL AS SYS_CHANGE_COLUMNS, NULL AS SYS_CHANGE_CONTEXT FROM standin_change_tracking WHERE table_name = {n};");
            return 1;
        }

        private static int DisableTable(SqliteConnection connection, string table)
        {
            string n = "'" + table.Replace("'", "''") + "'";
            Execute(connection, $@"DROP TRIGGER IF EXISTS {Quote("standin_ct_" + table + "_i")}; DROP TRIGGER IF EXISTS {Quote("standin_ct_" + table + "_u")};
DROP TRIGGER IF EXISTS {Quote("standin_ct_" + table + "_d")}; DROP VIEW IF EXISTS {Quote("standin_changes_" + table)};
DELETE FROM standin_change_tracking WHERE table_name = {n}; DELETE FROM standin_change_tracking_tables WHERE table_name = {n};");
            return 1;
        }

        // ALTER TABLE … ADD CONSTRAINT of a default or a foreign key: the table's stored CREATE TABLE text gets the
        // column's DEFAULT or the constraint (neither changes the rows on disk, so SQLite lets the text be edited);
        // ALTER COLUMN (replace) puts the new definition in the column's place (its declared type and nullability, which the
        // catalog views read; SQLite keeps the stored values as they are).
        private static int AddToTable(SqliteConnection connection, string table, string column, string clause, bool replace = false)
        {
            var sql = (string)Scalar(connection, "SELECT sql FROM sqlite_schema WHERE type = 'table' AND name = @t COLLATE NOCASE", table)
                      ?? throw new InvalidOperationException($"Cannot find the object \"{table}\" because it does not exist or you do not have permissions.");
            int end = sql.LastIndexOf(')'), at = end, from = 0;
            if (column != null)
            {
                var start = Regex.Match(sql, @"[(,]\s*(""" + Regex.Escape(column) + @"""|\[" + Regex.Escape(column) + @"\]|" + Regex.Escape(column) + @")\s", RegexOptions.IgnoreCase);
                if (!start.Success) throw new InvalidOperationException($"Invalid column name '{column}'.");
                int depth = 0;
                for (from = start.Groups[1].Index, at = start.Index + start.Length; at < end && !(depth == 0 && sql[at] == ','); at++)
                    depth += sql[at] == '(' ? 1 : sql[at] == ')' ? -1 : 0;
            }
            sql = replace ? sql.Substring(0, from) + clause + sql.Substring(at) : sql.Substring(0, at).TrimEnd() + (column != null ? " " : ", ") + clause + sql.Substring(at);
            var version = (long)Scalar(connection, "PRAGMA schema_version", table);
            Execute(connection, "PRAGMA writable_schema = ON");
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "UPDATE sqlite_schema SET sql = @sql WHERE type = 'table' AND name = @t COLLATE NOCASE";
                command.Parameters.AddWithValue("@sql", sql);
                command.Parameters.AddWithValue("@t", table);
                command.ExecuteNonQuery();
            }
            Execute(connection, $"PRAGMA schema_version = {version + 1}; PRAGMA writable_schema = OFF");
            return 1;
        }

        private static int DropConstraint(SqliteConnection connection, string table, string name)
        {
            var sql = (string)Scalar(connection, "SELECT sql FROM sqlite_schema WHERE type = 'table' AND name = @t COLLATE NOCASE", table)
                      ?? throw new InvalidOperationException($"Cannot find the object \"{table}\" because it does not exist or you do not have permissions.");
            if (!Regex.IsMatch(sql, @"CONSTRAINT\s*[\[""]?" + Regex.Escape(name) + @"[\]""]?\s*PRIMARY\s+KEY", RegexOptions.IgnoreCase))
                throw new InvalidOperationException($"'{name}' is not a constraint.");
            return 1;
        }

        internal static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

        private static object Scalar(SqliteConnection connection, string sql, string table)
        {
            using var command = connection.CreateCommand();
            command.CommandText = sql;
            command.Parameters.AddWithValue("@t", table);
            return command.ExecuteScalar();
        }

        private static void Execute(SqliteConnection connection, string sql)
        {
            using var command = connection.CreateCommand();
            command.CommandText = sql;
            command.ExecuteNonQuery();
        }

        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant;
        private const string Name = @"\[?(?:dbo\]?\.\[?)?([^\]\s.]+)\]?";
        private const string Nothing = "SELECT 0 WHERE 0";

        private static readonly Regex RegRead = new(@"^\s*declare\s+@DefaultData\b.*xp_instance_regread.*\bselect\s+isnull\(@DefaultData,\s*@MasterData\)\s+(\w+)\s*$", Options);

        /// <summary>A batch the stand-in answers whole (the registry read of the default data path), not statement by statement.</summary>
        internal static bool AnswersWhole(string sql) => sql != null && RegRead.IsMatch(sql);

        private static string Literal(Group group) => "'" + group.Value.Replace("'", "''") + "'";

        private static readonly (Regex Pattern, MatchEvaluator Replacement)[] Rules = new (Regex, object)[]
        {
            (new(@"^\s*USE\s*\[?\w+\]?[ \t]*(\r?\n|$)", Options), ""),
            (new(@"^\s*CREATE\s+DATABASE\s*\[?([^\]\s]+)\]?.*$", Options), "SELECT standin_create_database('$1')"),
            (new(@"^\s*DROP\s+DATABASE\s*\[?([^\]\s]+)\]?\s*$", Options), "SELECT standin_drop_database('$1')"),
            (new(@"^\s*ALTER\s+DATABASE\s*\S+\s+SET\s+CHANGE_TRACKING\s*=\s*ON\s*(?:\(\s*CHANGE_RETENTION\s*=\s*(\d+)\s*(\w+)\s*(?:,\s*AUTO_CLEANUP\s*=\s*(\w+)\s*)?\))?\s*$", Options),
                "INSERT INTO standin_change_tracking_databases SELECT 0, IFNULL(NULLIF('$1', ''), 2), CASE upper('$2') WHEN 'MINUTES' THEN 1 WHEN 'HOURS' THEN 2 ELSE 3 END, upper('$3') <> 'OFF' WHERE NOT EXISTS (SELECT 1 FROM standin_change_tracking_databases)"),
            (new(@"^\s*ALTER\s+DATABASE\s*\S+\s+SET\s+CHANGE_TRACKING\s*\(\s*CHANGE_RETENTION\s*=\s*(\d+)\s*(\w+)\s*,\s*AUTO_CLEANUP\s*=\s*(\w+)\s*\)\s*$", Options),
                "UPDATE standin_change_tracking_databases SET retention_period = $1, retention_period_units = CASE upper('$2') WHEN 'MINUTES' THEN 1 WHEN 'HOURS' THEN 2 ELSE 3 END, is_auto_cleanup_on = upper('$3') = 'ON'"),
            (new(@"^\s*ALTER\s+DATABASE\s*\S+\s+SET\s+CHANGE_TRACKING\s*=\s*OFF\s*$", Options), "DELETE FROM standin_change_tracking_databases"),
            (new(@"^\s*(ALTER\s+DATABASE\b|EXEC\s+msdb\.dbo\.sp_delete_database_backuphistory\b|IF\s+NOT\s+EXISTS\s*\(\s*SELECT\s+name\s+FROM\s+sys\.filegroups\b|SET\s+(ANSI_NULLS|QUOTED_IDENTIFIER)\s+(ON|OFF)\s*$).*$", Options), Nothing),
            (RegRead, "SELECT standin_data_folder() AS $1"),
            (new(@"^\s*TRUNCATE\s+TABLE\s+" + Name + @"\s*$", Options), "DELETE FROM [$1]"),
            (new(@"^\s*ALTER\s+TABLE\s*" + Name + @"\s+ADD\s+CONSTRAINT\s+(\S+)\s+UNIQUE\s+(?:NON)?(?:CLUSTERED\s*)?(\([^()]*\)).*$", Options), "CREATE UNIQUE INDEX [$2] ON [$1] $3"),
            (new(@"^\s*ALTER\s+TABLE\s*" + Name + @"\s+ADD\s+CONSTRAINT\s*\S+\s+DEFAULT\s*\((.*)\)\s*FOR\s*\[?([^\]\s]+)\]?\s*$", Options), (MatchEvaluator)(m => $"SELECT standin_add_default({Literal(m.Groups[1])}, {Literal(m.Groups[3])}, {Literal(m.Groups[2])})")),
            (new(@"^\s*ALTER\s+TABLE\s*" + Name + @"\s+(?:WITH\s+CHECK\s+)?ADD\s+(CONSTRAINT\s*\S+\s+FOREIGN\s+KEY\b.*?)\s*$", Options), (MatchEvaluator)(m => $"SELECT standin_add_constraint({Literal(m.Groups[1])}, {Literal(m.Groups[2])})")),
            (new(@"^\s*ALTER\s+TABLE\s*" + Name + @"\s+(?:WITH\s+CHECK\s+)?CHECK\s+CONSTRAINT\b.*$", Options), Nothing),
            (new(@"^\s*ALTER\s+TABLE\s*" + Name + @"\s+DROP\s+CONSTRAINT\s*\[?([^\]\s]+)\]?\s*$", Options), "SELECT standin_drop_constraint('$1', '$2')"),
            (new(@"^\s*EXEC(?:UTE)?\s+sp_fkeys\s+N?'([^']*)'\s*$", Options), (MatchEvaluator)(m => ForeignKeysTo(Literal(m.Groups[1])))),
            (new(@"^\s*EXEC(?:UTE)?\s+sp_rename\s+N?'(?:\[?dbo\]?\.)?\[?([^\].']+)\]?\.\[?([^\]']+)\]?'\s*,\s*N?'([^']+)'\s*,\s*'COLUMN'\s*;?\s*$", Options),
                "ALTER TABLE [$1] RENAME COLUMN [$2] TO [$3]"),
            (new(@"^\s*ALTER\s+TABLE\s*" + Name + @"\s+ALTER\s+COLUMN\s*\[?([^\]\s]+)\]?\s+(.*?)\s*;?\s*$", Options),
                (MatchEvaluator)(m => $"SELECT standin_alter_column({Literal(m.Groups[1])}, {Literal(m.Groups[2])}, {Literal(m.Groups[3])})")),
            (new(@"^\s*ALTER\s+TABLE\s+" + Name + @"\s+ENABLE\s+CHANGE_TRACKING\b.*$", Options), "SELECT standin_enable_change_tracking('$1')"),
            (new(@"^\s*ALTER\s+TABLE\s+" + Name + @"\s+DISABLE\s+CHANGE_TRACKING\s*$", Options), "SELECT standin_disable_change_tracking('$1')"),
            (new(@"CHANGETABLE\s*\(\s*CHANGES\s+" + Name + @"\s*,\s*(@?\w+)\s*\)", Options),
                "(SELECT c.*, CASE WHEN c.standin_operation = 'D' THEN 'D' WHEN c.SYS_CHANGE_CREATION_VERSION > $2 THEN 'I' ELSE 'U' END AS SYS_CHANGE_OPERATION FROM [standin_changes_$1] c WHERE c.SYS_CHANGE_VERSION > $2)"),
            // A whole-statement read keeps the column's declared type (bigint, smallint) for the reader.
            (new(@"^\s*SELECT\s+CHANGE_TRACKING_CURRENT_VERSION\s*\(\s*\)\s*;?\s*$", Options), "SELECT d.version FROM (SELECT 1) LEFT JOIN standin_change_tracking_databases d"),
            (new(@"CHANGE_TRACKING_CURRENT_VERSION\s*\(\s*\)", Options), "(SELECT version FROM standin_change_tracking_databases)"),
            (new(@"^\s*SELECT\s+CHANGE_TRACKING_MIN_VALID_VERSION\s*\((.*)\)\s*;?\s*$", Options), "SELECT t.min_valid_version FROM (SELECT 1) LEFT JOIN sys_change_tracking_tables t ON t.object_id = ($1)"),
            (new(@"^\s*SELECT\s+DB_ID\s*\(\s*\)\s*;?\s*$", Options), "SELECT database_id FROM sys_databases WHERE name = db_name() COLLATE NOCASE"),
            (new(@"^\s*select\s+SUM\(total_pages\)\s*\*\s*8\s+as\s+(\w+)\s+from\s+sys\.allocation_units\s+where\s+container_id\s+in\s*\((.*)\)\s*$", Options),
                "DELETE FROM standin_table_sizes; INSERT INTO standin_table_sizes SELECT object_id, p, p * 8 FROM (SELECT t.object_id, standin_table_pages(t.name) AS p FROM sys_tables t);"
                + " SELECT s.size_kb AS $1 FROM (SELECT 1) LEFT JOIN standin_table_sizes s ON s.object_id IN ($2)"),
        }.Select(rule => (rule.Item1, rule.Item2 as MatchEvaluator ?? (m => m.Result((string)rule.Item2)))).ToArray();

        // sp_fkeys' result set (its UPDATE_RULE / DELETE_RULE: 0 cascade, 1 no action, 2 set null, 3 set default).
        private static string ForeignKeysTo(string table) => $@"SELECT db_name() AS PKTABLE_QUALIFIER, 'dbo' AS PKTABLE_OWNER, r.name AS PKTABLE_NAME,
  rc.name AS PKCOLUMN_NAME, db_name() AS FKTABLE_QUALIFIER, 'dbo' AS FKTABLE_OWNER, p.name AS FKTABLE_NAME, pc.name AS FKCOLUMN_NAME,
  k.constraint_column_id AS KEY_SEQ, 1 AS UPDATE_RULE, CASE f.delete_referential_action WHEN 0 THEN 1 WHEN 1 THEN 0 ELSE f.delete_referential_action END AS DELETE_RULE,
  f.name AS FK_NAME, 'PK_' || r.name AS PK_NAME, 7 AS DEFERRABILITY
FROM sys_foreign_keys f JOIN sys_foreign_key_columns k ON k.constraint_object_id = f.object_id JOIN sys_objects r ON r.object_id = f.referenced_object_id
  JOIN sys_objects p ON p.object_id = f.parent_object_id JOIN sys_columns rc ON rc.object_id = r.object_id AND rc.column_id = k.referenced_column_id
  JOIN sys_columns pc ON pc.object_id = p.object_id AND pc.column_id = k.parent_column_id
WHERE r.name = {table} ORDER BY p.name, k.constraint_column_id";

        /// <summary>The server-level and change-tracking statements of a batch, in SQLite's terms; other text as it is.</summary>
        internal static string Rewrite(string sql)
        {
            var given = sql;
            foreach (var (pattern, replacement) in Rules)
                sql = pattern.Replace(sql, replacement);
            return sql.Trim().Length == 0 && given.Trim().Length > 0 ? Nothing : sql;
        }
    }
}
