/*
 * Gives scripts raw SQL access through one static provider, which the first constructor call
 * creates under a lock and every later instance reuses. Scalar, reader and data set calls pass
 * straight to that provider. Non-query calls are first checked against the program tables and then
 * retried when a deadlock occurs. The program table list is loaded lazily for each instance by a
 * query run through ExecuteReader.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using ZENSANIA.LeegooBuilder.Business.Contracts.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using Microsoft.Data.SqlClient;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    public class DirectDBAccess : IDirectDBAccess
    {
        /// <summary>
        /// Static, so all instances share one provider and the timeout passed to later constructors
        /// is ignored.
        /// </summary>
        private static LeegooBuilderProvider Provider { get; set; }

        [Obsolete("Use DynamicEntity instead!")]
        public DirectDBAccess(int timeoutInSeconds)
        {
            lock (ProviderLock)
            {
                // Only the first caller initializes; for example, an instance created later with a
                // timeout of 60 keeps the first instance's timeout.
                if (Provider == null)
                {
                    Provider = new SqlLeegooBuilderProvider();
                    Provider.Initialize("SqlLeegooBuilderProvider", new System.Collections.Specialized.NameValueCollection { { "description", "LeegooBuilder Sql provider for DirectDBAccess" }, { "applicationName", "DirectDBAccess" }, { "defaultCommandTimeout", timeoutInSeconds.ToString() }, { "databaseGuidInitialization", DataRepository.Repository<DataAccess.Core.ICoreUtilsRepository>().GetNewGuid().ToString() }, { "connectionStringName", "SqlLeegooBuilderConnectionString" }, { "providerInvariantName", "Microsoft.Data.SqlClient" } });
                    // Copies the connection string from the main repository provider, so both use
                    // the same database.
                    Provider.ConnectionString = DataRepository.Provider.ConnectionString;
                    Provider.DefaultCommandTimeout = timeoutInSeconds;
                }
            }
        }

        private List<string> _programTables;
        private List<string> ProgramTables
        {
            get
            {
                if (_programTables == null)
                {
                    _programTables = new List<string>();
                    // Lists user tables whose category is 0, ordered by name.
                    using (IDataReader reader = ExecuteReader("select sobjects.name from sysobjects sobjects where sobjects.xtype = 'U' and category='0' order by name"))
                    {
                        while (reader.Read())
                        {
                            string tablename = reader.GetString(0);
                            // Names starting with Z are skipped and the rest are stored
                            // upper-cased, so the later Contains check ignores case.
                            if (!tablename.ToUpper().StartsWith("Z"))
                                _programTables.Add(tablename.ToUpper());
                        }
                    }
                }
                return _programTables;
            }
        }

        private bool CheckLeegooTables(string sql)
        {
            // A null separator splits on whitespace, and empty entries are dropped.
            string[] sqlParts = sql.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (sqlParts.Count() >= 2)
            {
                string command = string.Empty;
                string tableName = string.Empty;
                if (sqlParts[0].ToLower().Equals("update")) { command = "update"; tableName = sqlParts[1]; }
                if (sqlParts[0].ToLower().Equals("insert") && sqlParts[1].ToLower().Equals("into")) { command = "insert"; tableName = sqlParts[2]; }
                if (sqlParts[0].ToLower().Equals("delete") && sqlParts[1].ToLower().Equals("from")) { command = "delete"; tableName = sqlParts[2]; }
                // Strips the schema prefix and brackets; for example, "delete from dbo.[Article]
                // where ..." gives "Article". Statements that are not update, insert or delete
                // leave the name empty, which matches no table.
                tableName = tableName.Split('.').Last().Trim('[', ']');
                if (ProgramTables.Contains(tableName.ToUpper()))
                    throw new NotSupportedException($"Write access to table {tableName} is not allowed ({command} command)");
            }
            // Returns true whenever no exception is thrown, so ExecuteNonQuery always goes on to
            // run the statement.
            return true;
        }

        [Obsolete("Use DynamicEntity instead!")]
        public object ExecuteScalar(string sql)
        {
            return Provider.ExecuteScalar(CommandType.Text, sql);
        }

        [Obsolete("Use DynamicEntity instead!")]
        public IDataReader ExecuteReader(string sql)
        {
            return Provider.ExecuteReader(CommandType.Text, sql);
        }

        [Obsolete("Use DynamicEntity instead!")]
        public int ExecuteNonQuery(string sql)
        {
            if (!CheckLeegooTables(sql))
                return 0;
            // Allows up to four deadlock retries, each waiting 500 ms. Any other SQL error is
            // rethrown at once.
            int retryCount = 4;
            while (retryCount > 0)
            {
                try
                {
                    return Provider.ExecuteNonQuery(CommandType.Text, sql);
                }
                catch (SqlException ex)
                {
                    if (ex.Number == 1205) // Deadlock
                    {
                        // deadlock, so wait a bit before retrying
                        System.Threading.Thread.Sleep(500);
                        retryCount--;
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            // A fifth and final attempt runs after the retries are used up; an error here,
            // including another deadlock, reaches the caller.
            return Provider.ExecuteNonQuery(CommandType.Text, sql);
        }

        [Obsolete("Use DynamicEntity instead!")]
        public DataSet ExecuteDataSet(string sql)
        {
            return Provider.ExecuteDataSet(CommandType.Text, sql);
        }

        [Obsolete("Use DynamicEntity instead!")]
        public DbConnection CreateConnection()
        {
            // Creates the connection from the shared provider's database; the caller must open and
            // dispose it.
            return Provider.CurrentDatabase.CreateConnection();
        }

        /// <summary>
        /// Static, so the lock guards the shared provider across all instances.
        /// </summary>
        private static readonly object ProviderLock = new();
    }
}
