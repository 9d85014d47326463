using Microsoft.Data.SqlClient;
using ZENSANIA.SqlServerAndDatabaseHelper.Model.Enums;

namespace ZENSANIA.SqlServerAndDatabaseHelper.IndependentDatabaseBackupHelper.Model
{
    /// <summary>What a server-independent backup writes: the tables of a database, less the excluded ones, to ExportPath.</summary>
    public class IndependentSqlBackupSettings
    {
        public IndependentSqlBackupSettings(string exportPath, SqlConnection connection, string databaseName)
        {
            ExportPath = exportPath;
            Connection = connection;
            DatabaseName = databaseName;
        }

        public string ExportPath { get; }

        public SqlConnection Connection { get; }

        public string DatabaseName { get; }

        /// <summary>Table names (or patterns) to leave out, separated by ';' or ','.</summary>
        public string ExcludeTablesString { get; set; }

        public ExcludeStringType ExcludeTablesStringType { get; set; } = ExcludeStringType.Exact;
    }
}
