// Stand-in for the SQL Server instance: each catalog (Initial Catalog) is one SQLite file in DataFolder.
// Every opened connection gets what T-SQL text expects of the server: case-insensitive text compares,
// the T-SQL functions the rewritten SQL calls, and the catalog views as temporary views.
using System.Globalization;
using System.Text.RegularExpressions;
using System.Collections.Concurrent;
using Microsoft.Data.Sqlite;

namespace Microsoft.Data.SqlClient
{
    public static partial class SqlServerStandIn
    {
        private static string _dataFolder;

        /// <summary>Folder holding one SQLite file per catalog. Set by the start program; defaults to
        /// the SQLSERVER_STANDIN_DATA environment variable, else a folder under the temp dir.</summary>
        public static string DataFolder
        {
            get => _dataFolder ??= Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_DATA")
                                   ?? Path.Combine(Path.GetTempPath(), "SqlServerStandIn");
            set => _dataFolder = value;
        }

        /// <summary>What sys.databases reports as compatibility_level.</summary>
        public static int CompatibilityLevel { get; set; } = 160;

        /// <summary>The SQLite file that holds a catalog.</summary>
        public static string FileFor(string catalog)
        {
            Directory.CreateDirectory(DataFolder);
            // A catalog with no file yet gets a new empty one when the connection opens, since
            // SQLite creates missing files by default. SQL Server instead refuses a login to a
            // database that does not exist.
            return Path.Combine(DataFolder, (string.IsNullOrWhiteSpace(catalog) ? "master" : catalog.Trim()) + ".db");
        }

        private static readonly ConcurrentDictionary<string, Regex> LikePatterns = new();

        internal static void Prepare(SqliteConnection connection, string catalog)
        {
            connection.CreateCollation("NOCASE", (x, y) => string.Compare(x, y, StringComparison.OrdinalIgnoreCase));
            connection.CreateFunction("like", (string pattern, string value) => Like(pattern, value, null), isDeterministic: true);
            connection.CreateFunction("like", (string pattern, string value, string escape) => Like(pattern, value, escape), isDeterministic: true);
            connection.CreateFunction("upper", (string s) => s?.ToUpperInvariant(), isDeterministic: true);
            connection.CreateFunction("lower", (string s) => s?.ToLowerInvariant(), isDeterministic: true);
            connection.CreateFunction("getdate", () => DateTime.Now);
            connection.CreateFunction("sysdatetime", () => DateTime.Now);
            connection.CreateFunction("getutcdate", () => DateTime.UtcNow);
            connection.CreateFunction("newid", () => Guid.NewGuid().ToString().ToUpperInvariant());
            // newsequentialid gives a random GUID, the same as newid. SQL Server's NEWSEQUENTIALID
            // instead generates values in increasing order on a machine.
            connection.CreateFunction("newsequentialid", () => Guid.NewGuid().ToString().ToUpperInvariant());
            connection.CreateFunction("left", (string s, int n) => s == null ? null : n < 0 ? throw new ArgumentException("Invalid length parameter passed to the LEFT or SUBSTRING function.") : s[..Math.Min(n, s.Length)], isDeterministic: true);
            connection.CreateFunction("right", (string s, int n) => s == null ? null : n < 0 ? throw new ArgumentException("Invalid length parameter passed to the RIGHT function.") : s[^Math.Min(n, s.Length)..], isDeterministic: true);
            connection.CreateFunction("stuff", (string s, int start, int length, string insert) => s == null || start < 1 || start > s.Length || length < 0 ? null
                : s[..(start - 1)] + insert + s[Math.Min(s.Length, start - 1 + length)..], isDeterministic: true);
            connection.CreateFunction("len", (string s) => s == null ? (int?)null : s.TrimEnd(' ').Length, isDeterministic: true);
            connection.CreateFunction("reverse", (string s) => s == null ? null : new string(s.Reverse().ToArray()), isDeterministic: true);
            connection.CreateFunction("charindex", (string find, string s) => CharIndex(find, s, 1), isDeterministic: true);
            connection.CreateFunction("charindex", (string find, string s, int start) => CharIndex(find, s, start), isDeterministic: true);
            connection.CreateFunction("db_name", () => catalog);
            connection.CreateFunction("dateadd", (string part, double n, DateTime d) => DateAdd(part, n, d), isDeterministic: true);
            connection.CreateFunction("datediff", (string part, DateTime a, DateTime b) => DateDiff(part, a, b), isDeterministic: true);
            connection.CreateFunction("sqltype_base", (string type) => TypeBase(type), isDeterministic: true);
            connection.CreateFunction("sqltype_arg", (string type, int index) => TypeArg(type, index), isDeterministic: true);
            connection.CreateFunction("object_name_part", (string name) => ObjectNamePart(name), isDeterministic: true);
            // Only schema id 1 has a name here (dbo), and schema_id knows only dbo. SQL Server
            // also has built-in schemas such as sys and INFORMATION_SCHEMA.
            connection.CreateFunction("schema_name", (long? id) => id == 1 ? "dbo" : null, isDeterministic: true);
            connection.CreateFunction("schema_id", (string name) => string.Equals(name, "dbo", StringComparison.OrdinalIgnoreCase) ? 1 : (int?)null, isDeterministic: true);
            ChangeTracking.Prepare(connection, catalog);
            using var command = connection.CreateCommand();
            command.CommandText = CatalogViews.Replace("@catalog", "'" + catalog.Replace("'", "''") + "'")
                                              .Replace("@level", CompatibilityLevel.ToString(CultureInfo.InvariantCulture));
            command.ExecuteNonQuery();
            ChangeTracking.PrepareViews(connection);
        }

        // T-SQL LIKE: % and _ wildcards, [abc] / [^abc] sets, optional ESCAPE, case-insensitive.
        private static bool? Like(string pattern, string value, string escape)
        {
            if (pattern == null || value == null)
                return null;
            var regex = LikePatterns.GetOrAdd(pattern + "\u0001" + escape, _ =>
            {
                var sb = new System.Text.StringBuilder("^");
                for (int i = 0; i < pattern.Length; i++)
                {
                    char c = pattern[i];
                    if (escape != null && escape.Length == 1 && c == escape[0] && i + 1 < pattern.Length)
                        sb.Append(Regex.Escape(pattern[++i].ToString()));
                    else if (c == '%') sb.Append(".*");
                    else if (c == '_') sb.Append('.');
                    else if (c == '[' && pattern.IndexOf(']', i + 1) > i + 1)
                    {
                        int end = pattern.IndexOf(']', i + 1);
                        var set = pattern.Substring(i + 1, end - i - 1);
                        sb.Append('[').Append(set.StartsWith("^") ? "^" + Regex.Escape(set.Substring(1)) : Regex.Escape(set)).Append(']');
                        i = end;
                    }
                    else sb.Append(Regex.Escape(c.ToString()));
                }
                return new Regex(sb.Append('$').ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);
            });
            return regex.IsMatch(value);
        }

        private static int? CharIndex(string find, string s, int start)
        {
            if (find == null || s == null)
                return null;
            int from = Math.Max(start, 1) - 1;
            return from > s.Length ? 0 : s.IndexOf(find, from, StringComparison.OrdinalIgnoreCase) + 1;
        }

        /// <summary>
        /// Day, week, hour, minute, second and millisecond keep a fraction of n here, so
        /// dateadd('hour', 1.5, d) adds 90 minutes. SQL Server truncates n to an integer for every
        /// date part. Quarter, microsecond and nanosecond throw here, though SQL Server accepts
        /// them.
        /// </summary>
        private static DateTime DateAdd(string part, double n, DateTime d) => part.ToLowerInvariant() switch
        {
            "year" or "yy" or "yyyy" => d.AddYears((int)n),
            "month" or "mm" or "m" => d.AddMonths((int)n),
            "day" or "dd" or "d" or "dayofyear" or "dy" or "y" or "weekday" or "dw" => d.AddDays(n),
            "week" or "wk" or "ww" => d.AddDays(7 * n),
            "hour" or "hh" => d.AddHours(n),
            "minute" or "mi" or "n" => d.AddMinutes(n),
            "second" or "ss" or "s" => d.AddSeconds(n),
            "millisecond" or "ms" => d.AddMilliseconds(n),
            _ => throw new ArgumentException("Unknown date part " + part)
        };

        /// <summary>
        /// Returns a long, whereas SQL Server's DATEDIFF returns int and fails on overflow. Weekday
        /// (dw) and quarter throw here, though SQL Server accepts them and counts weekday as days.
        /// </summary>
        private static long DateDiff(string part, DateTime a, DateTime b) => part.ToLowerInvariant() switch
        {
            "year" or "yy" or "yyyy" => b.Year - a.Year,
            "month" or "mm" or "m" => (b.Year - a.Year) * 12 + b.Month - a.Month,
            "day" or "dd" or "d" or "dayofyear" or "dy" or "y" => (long)(b.Date - a.Date).TotalDays,
            "week" or "wk" or "ww" => (long)Math.Floor((b.Date.AddDays(-(int)b.DayOfWeek) - a.Date.AddDays(-(int)a.DayOfWeek)).TotalDays / 7),
            "hour" or "hh" => (long)(Trunc(b, TimeSpan.TicksPerHour) - Trunc(a, TimeSpan.TicksPerHour)).TotalHours,
            "minute" or "mi" or "n" => (long)(Trunc(b, TimeSpan.TicksPerMinute) - Trunc(a, TimeSpan.TicksPerMinute)).TotalMinutes,
            "second" or "ss" or "s" => (long)(Trunc(b, TimeSpan.TicksPerSecond) - Trunc(a, TimeSpan.TicksPerSecond)).TotalSeconds,
            "millisecond" or "ms" => (long)(b - a).TotalMilliseconds,
            _ => throw new ArgumentException("Unknown date part " + part)
        };

        private static DateTime Trunc(DateTime d, long ticks) => new DateTime(d.Ticks - d.Ticks % ticks);

        // "nvarchar(50)" -> "nvarchar"; "decimal(18, 2)" arg 1 -> 18; "(max)" -> -1.
        private static string TypeBase(string type)
        {
            if (type == null) return null;
            int p = type.IndexOf('(');
            return (p < 0 ? type : type.Substring(0, p)).Trim().Trim('"').ToLowerInvariant();
        }

        private static int? TypeArg(string type, int index)
        {
            int p = type?.IndexOf('(') ?? -1;
            if (p < 0) return null;
            var args = type.Substring(p + 1).TrimEnd(')', ' ').Split(',');
            if (index < 1 || index > args.Length) return null;
            var arg = args[index - 1].Trim();
            if (arg.Equals("max", StringComparison.OrdinalIgnoreCase)) return -1;
            return int.TryParse(arg, out var n) ? n : null;
        }

        // "tempdb..#x" -> "#x", "[dbo].[T]" -> "T".
        private static string ObjectNamePart(string name)
        {
            if (name == null) return null;
            var last = name.Split('.').Last().Trim();
            return last.Trim('[', ']', '"');
        }

        // The SQL Server catalog views the code reads, as temporary views named sys_x / information_schema_x
        // (TSqlRewriter turns sys.x and INFORMATION_SCHEMA.X into these names); standin_index_keys serves INDEX_COL / INDEXKEY_PROPERTY,
        // standin_bits gives bit columns their declared type; sysobjects is the older compatibility view of the database's own objects.
        private const string CatalogViews = @"
CREATE TEMP VIEW IF NOT EXISTS sys_objects AS
  SELECT rowid AS object_id, name COLLATE NOCASE AS name, 1 AS schema_id,
         CASE type WHEN 'table' THEN 'U' WHEN 'view' THEN 'V' WHEN 'trigger' THEN 'TR' ELSE 'IT' END AS type,
         CASE type WHEN 'table' THEN 'USER_TABLE' WHEN 'view' THEN 'VIEW' WHEN 'trigger' THEN 'SQL_TRIGGER' ELSE 'INTERNAL_TABLE' END AS type_desc,
         (SELECT p.rowid FROM main.sqlite_schema p WHERE p.type = 'table' AND p.name = s.tbl_name AND s.type = 'trigger') AS parent_object_id,
         0 AS is_ms_shipped
  FROM main.sqlite_schema s WHERE type IN ('table', 'view', 'trigger') AND name NOT LIKE 'sqlite%' AND name NOT LIKE 'standin%'
  UNION ALL
  SELECT 2000000 + s.rowid * 1000 + f.id, 'FK_' || s.name || '_' || f.""table"" || '_' || f.id, 1, 'F', 'FOREIGN_KEY_CONSTRAINT', s.rowid, 0
  FROM main.sqlite_schema s JOIN pragma_foreign_key_list(s.name) f WHERE s.type = 'table' AND f.seq = 0
  UNION ALL
  SELECT 1000000 + rowid, name COLLATE NOCASE, 1, 'U', 'USER_TABLE', NULL, 0 FROM temp.sqlite_schema WHERE type = 'table' AND name NOT LIKE 'standin%';
CREATE TEMP VIEW IF NOT EXISTS sysobjects AS
  SELECT object_id AS id, name, type AS xtype, CAST(0 AS int) AS category FROM sys_objects WHERE object_id < 1000000;
CREATE TEMP TABLE IF NOT EXISTS standin_bits (value bit PRIMARY KEY);
INSERT OR IGNORE INTO standin_bits VALUES (0), (1);
CREATE TEMP VIEW IF NOT EXISTS sys_foreign_keys AS
  SELECT o.object_id, o.name, o.schema_id, o.parent_object_id, r.object_id AS referenced_object_id,
         CASE f.on_delete WHEN 'CASCADE' THEN 1 WHEN 'SET NULL' THEN 2 WHEN 'SET DEFAULT' THEN 3 ELSE 0 END AS delete_referential_action,
         CASE f.on_delete WHEN 'CASCADE' THEN 'CASCADE' WHEN 'SET NULL' THEN 'SET_NULL' WHEN 'SET DEFAULT' THEN 'SET_DEFAULT' ELSE 'NO_ACTION' END AS delete_referential_action_desc
  FROM sys_objects o JOIN sys_objects p ON p.object_id = o.parent_object_id JOIN pragma_foreign_key_list(p.name) f
  JOIN sys_objects r ON r.type = 'U' AND r.name = f.""table"" WHERE o.type = 'F' AND f.seq = 0 AND o.object_id = 2000000 + p.object_id * 1000 + f.id;
CREATE TEMP VIEW IF NOT EXISTS sys_foreign_key_columns AS
  SELECT 2000000 + p.object_id * 1000 + f.id AS constraint_object_id, f.seq + 1 AS constraint_column_id, p.object_id AS parent_object_id,
         pc.column_id AS parent_column_id, r.object_id AS referenced_object_id, rc.column_id AS referenced_column_id
  FROM sys_objects p JOIN pragma_foreign_key_list(p.name) f JOIN sys_objects r ON r.type = 'U' AND r.name = f.""table""
  JOIN sys_columns pc ON pc.object_id = p.object_id AND pc.name = f.""from""
  JOIN sys_columns rc ON rc.object_id = r.object_id AND rc.name = IFNULL(f.""to"", (SELECT k.name FROM pragma_table_info(r.name) k WHERE k.pk = f.seq + 1))
  WHERE p.type = 'U' AND p.object_id < 1000000;
CREATE TEMP VIEW IF NOT EXISTS sys_tables AS
  SELECT object_id, name, schema_id, type, type_desc FROM sys_objects WHERE type = 'U';
CREATE TEMP VIEW IF NOT EXISTS sys_views AS
  SELECT object_id, name, schema_id, type, type_desc FROM sys_objects WHERE type = 'V';
CREATE TEMP VIEW IF NOT EXISTS sys_triggers AS
  SELECT object_id, name, parent_object_id AS parent_id, 0 AS is_disabled FROM sys_objects WHERE type = 'TR';
CREATE TEMP VIEW IF NOT EXISTS sys_schemas AS SELECT 1 AS schema_id, 'dbo' AS name;
CREATE TEMP VIEW IF NOT EXISTS sys_types AS
  SELECT column1 AS name, column2 AS system_type_id, column2 AS user_type_id FROM (VALUES
   ('bit',104),('tinyint',48),('smallint',52),('int',56),('bigint',127),('real',59),('float',62),('decimal',106),
   ('numeric',108),('money',60),('smallmoney',122),('datetime',61),('smalldatetime',58),('datetime2',42),('date',40),
   ('time',41),('datetimeoffset',43),('char',175),('varchar',167),('nchar',239),('nvarchar',231),('text',35),
   ('ntext',99),('binary',173),('varbinary',165),('image',34),('uniqueidentifier',36),('xml',241),('timestamp',189));
CREATE TEMP VIEW IF NOT EXISTS sys_columns AS
  SELECT t.object_id, c.name COLLATE NOCASE AS name, c.cid + 1 AS column_id,
         IFNULL(ty.system_type_id, 0) AS system_type_id, IFNULL(ty.user_type_id, 0) AS user_type_id,
         IFNULL(sqltype_arg(c.type, 1), 0) AS max_length, IFNULL(sqltype_arg(c.type, 1), 0) AS precision,
         IFNULL(sqltype_arg(c.type, 2), 0) AS scale,
         CASE WHEN c.""notnull"" = 1 OR c.pk > 0 THEN 0 ELSE 1 END AS is_nullable,
         CASE WHEN c.pk = 1 AND upper(c.type) = 'INTEGER' THEN 1 ELSE 0 END AS is_identity, 0 AS is_computed
  FROM sys_objects t JOIN pragma_table_info(t.name) c LEFT JOIN sys_types ty ON ty.name = sqltype_base(c.type)
  WHERE t.type IN ('U', 'V');
CREATE TEMP VIEW IF NOT EXISTS sys_indexes AS
  SELECT t.object_id, i.name COLLATE NOCASE AS name, i.seq + 1 AS index_id, b.value AS is_unique, CASE i.origin WHEN 'pk' THEN 1 ELSE 0 END AS is_primary_key,
         CASE i.origin WHEN 'u' THEN 1 ELSE 0 END AS is_unique_constraint,
         CASE i.origin WHEN 'pk' THEN 'CLUSTERED' ELSE 'NONCLUSTERED' END AS type_desc,
         CASE i.origin WHEN 'pk' THEN 1 ELSE 2 END AS type, NULL AS filter_definition
  FROM sys_tables t JOIN pragma_index_list(t.name) i JOIN standin_bits b ON b.value = i.""unique"";
CREATE TEMP VIEW IF NOT EXISTS sys_index_columns AS
  SELECT i.object_id, i.index_id, x.seqno + 1 AS index_column_id, c.column_id, x.""desc"" AS is_descending_key, 0 AS is_included_column,
         x.seqno + 1 AS key_ordinal
  FROM sys_indexes i JOIN sys_tables t ON t.object_id = i.object_id JOIN pragma_index_xinfo(i.name) x
  JOIN sys_columns c ON c.object_id = i.object_id AND c.name = x.name WHERE x.key = 1;
CREATE TEMP VIEW IF NOT EXISTS standin_index_keys AS
  SELECT ic.object_id AS key_object_id, t.name AS key_table, ic.index_id AS key_index_id, ic.key_ordinal AS key_ordinal,
         c.name AS key_column, ic.is_descending_key AS key_descending
  FROM sys_index_columns ic JOIN sys_tables t ON t.object_id = ic.object_id JOIN sys_columns c ON c.object_id = ic.object_id AND c.column_id = ic.column_id;
CREATE TEMP VIEW IF NOT EXISTS sys_databases AS
  SELECT database_id, name COLLATE NOCASE AS name, @level AS compatibility_level, 3 AS recovery_model, 'SIMPLE' AS recovery_model_desc,
         0 AS is_auto_shrink_on, 0 AS is_encrypted, 0 AS state, 'ONLINE' AS state_desc, 'Latin1_General_CI_AS' AS collation_name
  FROM standin_catalogs;
CREATE TEMP VIEW IF NOT EXISTS information_schema_tables AS
  SELECT @catalog AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, name COLLATE NOCASE AS TABLE_NAME,
         CASE type WHEN 'V' THEN 'VIEW' ELSE 'BASE TABLE' END AS TABLE_TYPE
  FROM sys_objects WHERE type IN ('U', 'V') AND object_id < 1000000;
CREATE TEMP VIEW IF NOT EXISTS information_schema_columns AS
  SELECT @catalog AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, t.TABLE_NAME, c.name COLLATE NOCASE AS COLUMN_NAME, c.cid + 1 AS ORDINAL_POSITION,
         '(' || c.dflt_value || ')' AS COLUMN_DEFAULT, CASE WHEN c.""notnull"" = 1 OR c.pk > 0 THEN 'NO' ELSE 'YES' END AS IS_NULLABLE,
         sqltype_base(c.type) AS DATA_TYPE,
         CASE WHEN sqltype_base(c.type) IN ('char','varchar','nchar','nvarchar','binary','varbinary','text','ntext') THEN sqltype_arg(c.type, 1) END AS CHARACTER_MAXIMUM_LENGTH,
         CASE WHEN sqltype_base(c.type) IN ('decimal','numeric') THEN sqltype_arg(c.type, 1) END AS NUMERIC_PRECISION,
         CASE WHEN sqltype_base(c.type) IN ('decimal','numeric') THEN IFNULL(sqltype_arg(c.type, 2), 0) END AS NUMERIC_SCALE,
         CASE sqltype_base(c.type) WHEN 'datetime' THEN 3 WHEN 'smalldatetime' THEN 0 WHEN 'date' THEN 0
           WHEN 'datetime2' THEN IFNULL(sqltype_arg(c.type, 1), 7) WHEN 'time' THEN IFNULL(sqltype_arg(c.type, 1), 7)
           WHEN 'datetimeoffset' THEN IFNULL(sqltype_arg(c.type, 1), 7) END AS DATETIME_PRECISION
  FROM information_schema_tables t JOIN pragma_table_info(t.TABLE_NAME) c;
CREATE TEMP VIEW IF NOT EXISTS information_schema_table_constraints AS
  SELECT @catalog AS CONSTRAINT_CATALOG, 'dbo' AS CONSTRAINT_SCHEMA, 'PK_' || t.name AS CONSTRAINT_NAME, @catalog AS TABLE_CATALOG,
         'dbo' AS TABLE_SCHEMA, t.name AS TABLE_NAME, 'PRIMARY KEY' AS CONSTRAINT_TYPE
  FROM sys_tables t WHERE t.object_id < 1000000 AND EXISTS (SELECT 1 FROM pragma_table_info(t.name) c WHERE c.pk > 0);
CREATE TEMP VIEW IF NOT EXISTS information_schema_key_column_usage AS
  SELECT @catalog AS CONSTRAINT_CATALOG, 'dbo' AS CONSTRAINT_SCHEMA, 'PK_' || t.name AS CONSTRAINT_NAME, @catalog AS TABLE_CATALOG,
         'dbo' AS TABLE_SCHEMA, t.name AS TABLE_NAME, c.name COLLATE NOCASE AS COLUMN_NAME, c.pk AS ORDINAL_POSITION
  FROM sys_tables t JOIN pragma_table_info(t.name) c WHERE t.object_id < 1000000 AND c.pk > 0;
";
    }
}
