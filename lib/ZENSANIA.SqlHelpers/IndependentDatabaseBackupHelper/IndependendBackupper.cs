/*
 * Writes a server-independent backup of a SQL Server database. Backup lists the base tables from
 * INFORMATION_SCHEMA in name order and drops those matched by the exclude settings. It loads each
 * remaining table completely into a DataTable in one DataSet, then writes that DataSet with its
 * schema to a single XML file. The optional log and progress callbacks are called once per table.
 * The connection is opened only if it was not already open, and is closed again only in that case.
 */
using System.Data;
using System.Text.RegularExpressions;
using Microsoft.Data.SqlClient;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.SqlServerAndDatabaseHelper.IndependentDatabaseBackupHelper.Model;
using ZENSANIA.SqlServerAndDatabaseHelper.Model.Enums;

namespace ZENSANIA.SqlServerAndDatabaseHelper.IndependentDatabaseBackupHelper
{
    /// <summary>
    /// Backs a database up independently of the server's own backup format: every base table (schema and rows)
    /// goes into one DataSet XML file; progress is reported in percent of the tables written.
    /// </summary>
    public class IndependendBackupper
    {
        private readonly Action<string> _log;
        private readonly Action<int> _progress;

        public IndependendBackupper(Action<string> log, Action<int> progress)
        {
            _log = log;
            _progress = progress;
        }

        public OperationResult Backup(IndependentSqlBackupSettings settings)
        {
            var connection = settings.Connection;
            // Records whether this call opened the connection, so the finally block leaves a
            // connection the caller had opened still open.
            bool opened = connection.State != ConnectionState.Open;
            if (opened) connection.Open();
            try
            {
                var tables = new List<string>();
                // The reader is disposed before the per-table queries run, because a connection
                // serves only one open reader at a time unless MARS is enabled.
                using (var command = new SqlCommand("SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_TYPE = 'BASE TABLE' ORDER BY TABLE_NAME", connection))
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                        tables.Add(reader.GetString(0));
                tables = tables.Where(t => !IsExcluded(t, settings)).ToList();

                var dataSet = new DataSet(settings.DatabaseName);
                for (int i = 0; i < tables.Count; i++)
                {
                    _log?.Invoke("Backup " + tables[i]);
                    var table = new DataTable(tables[i]);
                    // The name is bracket-quoted with any ] doubled, so a table named a]b is
                    // queried as [a]]b].
                    using (var adapter = new SqlDataAdapter(new SqlCommand("SELECT * FROM [" + tables[i].Replace("]", "]]") + "]", connection)))
                        adapter.Fill(table);
                    dataSet.Tables.Add(table);
                    // Integer percent of tables written: with 3 tables this reports 33, 66 and
                    // 100. When every table is excluded, the loop never runs and no progress is
                    // reported.
                    _progress?.Invoke((i + 1) * 100 / tables.Count);
                }

                // ExportPath counts as a folder when it exists as a directory or has no extension,
                // which gives <folder>/<DatabaseName>.xml. Otherwise it is used as the file
                // itself; for example, C:\bak\db.xml stays as it is.
                var file = Directory.Exists(settings.ExportPath) || string.IsNullOrEmpty(Path.GetExtension(settings.ExportPath))
                    ? Path.Combine(settings.ExportPath, settings.DatabaseName + ".xml")
                    : settings.ExportPath;
                // Creates the target folder when it is missing, so WriteXml does not fail on a
                // nonexistent directory.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
                dataSet.WriteXml(file, XmlWriteMode.WriteSchema);
                return new OperationResult(true, file);
            }
            finally
            {
                if (opened) connection.Close();
            }
        }

        /// <summary>
        /// A null or blank exclude string excludes nothing. Otherwise the string is split at ';' or
        /// ',', entries are trimmed and empty ones dropped. A table is excluded when any entry
        /// matches under the configured mode, ignoring case; Exact and any unlisted value compare
        /// the whole name. For example, "LOG_;TMP_" with StartsWith excludes LOG_A and TMP_X. In
        /// Regex mode a pattern matches anywhere in the name unless it is anchored.
        /// </summary>
        private static bool IsExcluded(string table, IndependentSqlBackupSettings settings)
        {
            if (string.IsNullOrWhiteSpace(settings.ExcludeTablesString))
                return false;
            var patterns = settings.ExcludeTablesString.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            return patterns.Any(p => settings.ExcludeTablesStringType switch
            {
                ExcludeStringType.Contains => table.Contains(p, StringComparison.CurrentCultureIgnoreCase),
                ExcludeStringType.StartsWith => table.StartsWith(p, StringComparison.CurrentCultureIgnoreCase),
                ExcludeStringType.EndsWith => table.EndsWith(p, StringComparison.CurrentCultureIgnoreCase),
                ExcludeStringType.Regex => Regex.IsMatch(table, p, RegexOptions.IgnoreCase),
                _ => string.Equals(table, p, StringComparison.CurrentCultureIgnoreCase)
            });
        }
    }
}
