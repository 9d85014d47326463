/*
 * Builds and runs T-SQL for SQL Server administration. It creates and drops databases, checks
 * whether a database or dbo table exists, and empties or drops tables. It also reads the server's
 * default data folder, exports project and proposal keys to XML files, and clears lock columns
 * held by a user. Names are spliced into the SQL text, bracketed names through EscapeIdentifier
 * and quoted N'...' literals through EscapeLiteral. Scripts with GO batch separators go to
 * SqlScriptExecuter.ExecuteScript, while most single statements go straight to the provider. Every
 * method is static and takes the provider per call, so no state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.TravelMode;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode
{
    internal static class SqlDatabaseManager
    {

        internal static bool DropDatabase(SqlLeegooBuilderProvider provider, string databaseName)
        {
            string identifier = EscapeIdentifier(databaseName);
            // The order matters: backup history is removed first, then SINGLE_USER WITH ROLLBACK
            // IMMEDIATE rolls back and disconnects other sessions so DROP DATABASE is not blocked
            // by open connections. Switching to master keeps this connection off the database
            // being dropped.
            string sql = "EXEC msdb.dbo.sp_delete_database_backuphistory @database_name = N'" + EscapeLiteral(databaseName) + "'" + Environment.NewLine +
                        "GO" + Environment.NewLine +
                    "USE [master]" + Environment.NewLine +
                    "ALTER DATABASE[" + identifier + "] SET SINGLE_USER WITH ROLLBACK IMMEDIATE" + Environment.NewLine +
                    "GO" + Environment.NewLine +
                    "USE [master]" + Environment.NewLine +
                    "GO" + Environment.NewLine +
                    "DROP DATABASE [" + identifier + "]" + Environment.NewLine +
                    "GO";
            SqlScriptExecuter executer = new SqlScriptExecuter();
            return executer.ExecuteScript(provider, sql);
        }

        internal static bool DatabaseExists(SqlLeegooBuilderProvider provider, string databaseName)
        {
            // Database names are unique on a server, so the count is 0 or 1. A null provider gives
            // false without running the query.
            string Sql = "select count(*) from sys.databases where name='" + EscapeLiteral(databaseName) + "'";
            if (provider != null && ((int)provider.ExecuteScalar(CommandType.Text, Sql)) == 1)
                return true;
            return false;
        }

        internal static string GetLoginNameAssignedToDbo(SqlLeegooBuilderProvider provider)
        {
            // sysusers is read in the database the provider's connection is using, so this returns
            // the login mapped to dbo in that database.
            string sql = "select loginname from syslogins where sid=(SELECT sid FROM sysusers  where name='dbo')";
            return (string)provider.ExecuteScalar(CommandType.Text, sql);
        }

        internal static bool CreateDataBase(SqlLeegooBuilderProvider provider, string databaseName, string databaseFileName, string transactionFileName)
        {
            string identifier = EscapeIdentifier(databaseName);
            string literal = EscapeLiteral(databaseName);
            // Logical file names are the database name and the database name plus "_log". Both
            // file paths are escaped as literals, so C:\O'Brien\x.mdf becomes C:\O''Brien\x.mdf.
            // After creation, fixed options are set, including SIMPLE recovery and MULTI_USER. The
            // last batch switches into the new database and makes PRIMARY the default filegroup if
            // it is not already.
            string sqlscript = "CREATE DATABASE [" + identifier + "]" + Environment.NewLine +
           "CONTAINMENT = NONE" + Environment.NewLine +
           "ON PRIMARY" + Environment.NewLine +
           "(NAME = N'" + literal + "', FILENAME = N'" + EscapeLiteral(databaseFileName) + "' , FILEGROWTH = 10 %)" + Environment.NewLine +
           "LOG ON" + Environment.NewLine +
           "(NAME = N'" + literal + "_log', FILENAME = N'" + EscapeLiteral(transactionFileName) + "' , FILEGROWTH = 10 %)" + Environment.NewLine +
           "GO" + Environment.NewLine +
           "ALTER DATABASE[" + identifier + "] SET ANSI_NULL_DEFAULT OFF" + Environment.NewLine +
           "GO" + Environment.NewLine +
           "ALTER DATABASE[" + identifier + "] SET ANSI_NULLS OFF" + Environment.NewLine +
           "GO" + Environment.NewLine +
           "ALTER DATABASE[" + identifier + "] SET ANSI_PADDING OFF" + Environment.NewLine +
           "GO" + Environment.NewLine +
           "ALTER DATABASE[" + identifier + "] SET ANSI_WARNINGS OFF" + Environment.NewLine +
           "GO" + Environment.NewLine +
           "ALTER DATABASE[" + identifier + "] SET ARITHABORT OFF" + Environment.NewLine +
           "GO" + Environment.NewLine +
           "ALTER DATABASE[" + identifier + "] SET AUTO_CLOSE OFF" + Environment.NewLine +
           "GO" + Environment.NewLine +
           "ALTER DATABASE[" + identifier + "] SET AUTO_SHRINK OFF" + Environment.NewLine +
           "GO" + Environment.NewLine +
           "ALTER DATABASE [" + identifier + "] SET AUTO_CREATE_STATISTICS ON" + Environment.NewLine +
           "GO" + Environment.NewLine +
           "ALTER DATABASE[" + identifier + "] SET AUTO_UPDATE_STATISTICS ON" + Environment.NewLine +
           "GO" + Environment.NewLine +
           "ALTER DATABASE[" + identifier + "] SET CURSOR_CLOSE_ON_COMMIT OFF" + Environment.NewLine +
           "GO" + Environment.NewLine +
           "ALTER DATABASE[" + identifier + "] SET CURSOR_DEFAULT  GLOBAL" + Environment.NewLine +
           "GO" + Environment.NewLine +
           "ALTER DATABASE[" + identifier + "] SET CONCAT_NULL_YIELDS_NULL OFF" + Environment.NewLine +
           "GO" + Environment.NewLine +
           "ALTER DATABASE[" + identifier + "] SET NUMERIC_ROUNDABORT OFF" + Environment.NewLine +
           "GO" + Environment.NewLine +
           "ALTER DATABASE[" + identifier + "] SET QUOTED_IDENTIFIER OFF" + Environment.NewLine +
           "GO" + Environment.NewLine +
           "ALTER DATABASE[" + identifier + "] SET RECURSIVE_TRIGGERS OFF" + Environment.NewLine +
           "GO" + Environment.NewLine +
           "ALTER DATABASE[" + identifier + "] SET DISABLE_BROKER" + Environment.NewLine +
           "GO" + Environment.NewLine +
           "ALTER DATABASE[" + identifier + "] SET AUTO_UPDATE_STATISTICS_ASYNC OFF" + Environment.NewLine +
           "GO" + Environment.NewLine +
           "ALTER DATABASE[" + identifier + "] SET DATE_CORRELATION_OPTIMIZATION OFF" + Environment.NewLine +
           "GO" + Environment.NewLine +
           "ALTER DATABASE[" + identifier + "] SET PARAMETERIZATION SIMPLE" + Environment.NewLine +
           "GO" + Environment.NewLine +
           "ALTER DATABASE[" + identifier + "] SET READ_COMMITTED_SNAPSHOT OFF" + Environment.NewLine +
           "GO" + Environment.NewLine +
           "ALTER DATABASE[" + identifier + "] SET READ_WRITE" + Environment.NewLine +
           "GO" + Environment.NewLine +
           "ALTER DATABASE [" + identifier + "] SET RECOVERY SIMPLE " + Environment.NewLine +
           "GO" + Environment.NewLine +
           "ALTER DATABASE[" + identifier + "] SET MULTI_USER" + Environment.NewLine +
           "GO" + Environment.NewLine +
           "ALTER DATABASE[" + identifier + "] SET PAGE_VERIFY CHECKSUM" + Environment.NewLine +
           "GO" + Environment.NewLine +
           "ALTER DATABASE[" + identifier + "] SET TARGET_RECOVERY_TIME = 0 SECONDS" + Environment.NewLine +
           "GO" + Environment.NewLine +
           "USE[" + identifier + "]" + Environment.NewLine +
           "GO" + Environment.NewLine +
           "IF NOT EXISTS(SELECT name FROM sys.filegroups WHERE is_default= 1 AND name = N'PRIMARY') ALTER DATABASE[" + identifier + "] MODIFY FILEGROUP[PRIMARY] DEFAULT" + Environment.NewLine +
           "GO";

            SqlScriptExecuter executer = new SqlScriptExecuter();
            return executer.ExecuteScript(provider, sqlscript);
        }


        public static bool TruncateTable(SqlLeegooBuilderProvider provider, string tableName)
        {
            // TRUNCATE TABLE fails in SQL Server when another table references this one through a
            // foreign key; DropAllRelatedForeignKeys is not called here.
            string Sql = "truncate table [dbo].[" + EscapeIdentifier(tableName) + "]";
            return provider.ExecuteNonQuery(CommandType.Text, Sql) > 0;
        }

        public static bool DeleteAllDataInTable(SqlLeegooBuilderProvider provider, string tableName)
        {
            string Sql = "delete from [dbo].[" + EscapeIdentifier(tableName) + "]";
            // True only when at least one row was deleted, so an already empty table yields false.
            return provider.ExecuteNonQuery(CommandType.Text, Sql) > 0;
        }

        public static bool DropTable(SqlLeegooBuilderProvider provider, string tableName)
        {
            // Foreign keys in other tables must go first, otherwise SQL Server refuses to drop a
            // referenced table.
            DropAllRelatedForeignKeys(provider, tableName);
            SqlScriptExecuter executer = new SqlScriptExecuter();
            // Assumes the primary key constraint is named PK_ plus the table name. The result of
            // this step is ignored, so a missing or differently named key does not stop the drop.
            // Only the result of the final DROP TABLE is returned.
            string query = "alter table [dbo].[" + EscapeIdentifier(tableName) + "] drop constraint [PK_" + EscapeIdentifier(tableName) + "]";
            executer.ExecuteScript(provider, query);
            query = "drop table [dbo].[" + EscapeIdentifier(tableName) + "]";
            return executer.ExecuteScript(provider, query);
        }

        internal static bool TableExists(SqlLeegooBuilderProvider provider, string tableName)
        {
            // Restricting to schema dbo means a same-named table in another schema is not counted.
            string Sql = "select count(*) from sys.tables where name='" + EscapeLiteral(tableName) + "' and schema_id = SCHEMA_ID('dbo')";
            return ((int)provider.ExecuteScalar(CommandType.Text, Sql)) == 1;
        }

        private static bool DropAllRelatedForeignKeys(SqlLeegooBuilderProvider provider, string tableName)
        {
            //Get all the foreign keys
            List<string> fTablesNames = new List<string>();
            List<string> fKeyNames = new List<string>();

            // sp_fkeys with a single argument treats it as the primary key table, so each row
            // describes a foreign key in another table that references this one.
            string query = "EXEC sp_fkeys '" + EscapeLiteral(tableName) + "'";
            // All names are collected into two parallel lists first, so the reader is closed
            // before any ALTER statement is sent on the provider.
            using (IDataReader reader = provider.ExecuteReader(CommandType.Text, query))
            {
                while (reader.Read())
                {
                    string fTableName = reader["FKTABLE_NAME"].ToString();
                    string fKeyName = reader["FK_NAME"].ToString();
                    fTablesNames.Add(fTableName);
                    fKeyNames.Add(fKeyName);
                }
            }

            SqlScriptExecuter executer = new SqlScriptExecuter();

            //Remove all the foreign keys
            for (int x = 0; x < fKeyNames.Count; x++)
            {
                string fTableName = fTablesNames[x];
                string fKeyName = fKeyNames[x];
                // The referencing table name is not schema-qualified, so it resolves through the
                // connection's default schema. The result of each drop is ignored, and the method
                // returns true regardless.
                query = "alter table [" + EscapeIdentifier(fTableName) + "] drop constraint [" + EscapeIdentifier(fKeyName) + "]";
                executer.ExecuteScript(provider, query);
            }
            return true;
        }

        public static string GetDefaultDataPath(SqlLeegooBuilderProvider provider)
        {
            // DefaultData is the configured default data folder. If it is not set, the folder
            // holding master.mdf is derived from the SqlArg0 startup parameter. Worked example:
            // "-dC:\Data\master.mdf" loses "-d" to become "C:\Data\master.mdf" (length 18). The
            // last backslash is at position 11 from the end, so the first 18-11=7 characters,
            // "C:\Data", are kept.
            string sql = "declare @DefaultData nvarchar(512)" + Environment.NewLine +
            "exec master.dbo.xp_instance_regread N'HKEY_LOCAL_MACHINE', N'Software\\Microsoft\\MSSQLServer\\MSSQLServer', N'DefaultData', @DefaultData output" + Environment.NewLine +
            "declare @MasterData nvarchar(512)" + Environment.NewLine +
            "exec master.dbo.xp_instance_regread N'HKEY_LOCAL_MACHINE', N'Software\\Microsoft\\MSSQLServer\\MSSQLServer\\Parameters', N'SqlArg0', @MasterData output" + Environment.NewLine +
            "select @MasterData = substring(@MasterData, 3, 255)" + Environment.NewLine +
            "select @MasterData = substring(@MasterData, 1, len(@MasterData) - charindex('\\', reverse(@MasterData)))" + Environment.NewLine +
            "select isnull(@DefaultData, @MasterData) DefaultData";
            using (IDataReader reader = provider.ExecuteReader(CommandType.Text, sql))
            {
                if (reader.Read())
                {
                    return reader["DefaultData"].ToString();
                }
                else return string.Empty;
            }
        }

        public static void ExportMasterDatabaseProjectDetails(SqlLeegooBuilderProvider provider, string fileName)
        {
            // Reads every project number and writes the list as XML; XmlWriter.Create overwrites
            // an existing file at fileName.
            string sql = "select PRJNUM from KONFIG_PROJEKT";
            MasterDatabaseProjectDetails masterDBDetails = new MasterDatabaseProjectDetails();
            using (IDataReader reader = provider.ExecuteReader(CommandType.Text, sql))
            {
                while (reader.Read())
                {
                    // GetString(0) expects a non-null string value in PRJNUM.
                    masterDBDetails.Add(new MasterDatabaseProjectDetail(reader.GetString(0)));
                }
            }
            XmlSerializer serializer = new XmlSerializer(typeof(MasterDatabaseProjectDetails));
            using (XmlWriter writer = XmlWriter.Create(fileName))
            {
                serializer.Serialize(writer, masterDBDetails);
            }
        }

        public static void ExportMasterDatabaseProposalDetails(SqlLeegooBuilderProvider provider, string fileName)
        {
            // The filter already excludes nulls in BELEGID, BELHN and BELNN, so BELTN is the only
            // column that can arrive as null. It is carried as a nullable int.
            string sql = "select BELEGID, BELHN, BELNN, BELTN from KONFIG_BELEG where BELEGID is not null and BELHN is not null and BELNN is not null";
            MasterDatabaseProposalDetails masterDBDetails = new MasterDatabaseProposalDetails();
            using (IDataReader reader = provider.ExecuteReader(CommandType.Text, sql))
            {
                while (reader.Read())
                {
                    string BELHN = reader.IsDBNull(1) ? null : reader.GetString(1);
                    string BELNN = reader.IsDBNull(2) ? null : reader.GetString(2);
                    int? BELTN = reader.IsDBNull(3) ? (int?)(null) :  reader.GetInt32(3);
                    MasterDatabaseProposalDetail masterDetail =
                        new MasterDatabaseProposalDetail(reader.GetString(0), BELHN, BELNN, BELTN);
                    masterDBDetails.Add(masterDetail);
                }
            }
            XmlSerializer serializer = new XmlSerializer(typeof(MasterDatabaseProposalDetails));
            using (XmlWriter writer = XmlWriter.Create(fileName))
            {
                serializer.Serialize(writer, masterDBDetails);
            }
        }

        public static bool RemoveAllTravelModeRelicts(SqlLeegooBuilderProvider provider, Guid userId)
        {
            // The Guid is formatted in its default hyphenated form, which contains only hex digits
            // and hyphens, so no quote escaping is needed. Returns true only when at least one row
            // held this user's lock.
            string Sql = "update KONFIG_BELEG set TMLOCKID = null, TMLOCKED = null where TMLOCKID='" + userId + "'";
            return provider.ExecuteNonQuery(CommandType.Text, Sql) > 0;
        }

        private static string EscapeIdentifier(string name)
        {
            // Doubling ']' keeps a name inside [...] brackets: a]b becomes a]]b. A null name stays
            // null, and concatenating null adds nothing, so "[" + null + "]" yields "[]".
            return name?.Replace("]", "]]");
        }

        private static string EscapeLiteral(string value)
        {
            // Doubling single quotes keeps the value inside '...': O'Brien becomes O''Brien. A
            // null value stays null.
            return value?.Replace("'", "''");
        }
    }
}
