// Stand-in for SqlClient's SqlException, SqlError and SqlInfoMessageEventArgs: a SQLite error given the
// SQL Server error number the code tests (constraint violations, missing objects).
using System.Collections;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace Microsoft.Data.SqlClient
{
    public sealed class SqlException : DbException
    {
        internal SqlException(SqliteException inner, SqlConnection connection)
            : base(inner.Message, inner)
        {
            Number = ToNumber(inner);
            Server = connection == null ? string.Empty : new SqlConnectionStringBuilder(connection.SqlServerConnectionString).DataSource;
            Errors = new SqlErrorCollection(new SqlError(Number, Class, 1, Server, inner.Message, string.Empty, 0));
        }

        public int Number { get; }

        public string Server { get; }

        /// <summary>
        /// Always severity 16 here. SqlClient gives the class of the error the server sent.
        /// </summary>
        public byte Class => 16;

        public SqlErrorCollection Errors { get; }

        public override int ErrorCode => Number;

        private static int ToNumber(SqliteException e)
        {
            switch (e.SqliteExtendedErrorCode)
            {
                case 787: return 547;          // foreign key: "conflicted with the REFERENCE constraint"
                case 1555: return 2627;        // primary key
                case 2067: return 2601;        // unique index
                case 1299: return 515;         // NOT NULL
                case 275: return 547;          // CHECK constraint
            }
            if (e.Message.Contains("no such table", StringComparison.OrdinalIgnoreCase)) return 208;
            if (e.Message.Contains("no such column", StringComparison.OrdinalIgnoreCase)) return 207;
            if (e.Message.Contains("already exists", StringComparison.OrdinalIgnoreCase)) return 2714;
            return e.Message.Contains("syntax error", StringComparison.OrdinalIgnoreCase) ? 102 : 50000;
        }
    }

    public sealed class SqlError
    {
        internal SqlError(int number, byte errorClass, byte state, string server, string message, string procedure, int lineNumber)
        {
            Number = number;
            Class = errorClass;
            State = state;
            Server = server;
            Message = message;
            Procedure = procedure;
            LineNumber = lineNumber;
        }

        public int Number { get; }
        public byte Class { get; }
        public byte State { get; }
        public string Server { get; }
        public string Message { get; }
        public string Procedure { get; }
        public int LineNumber { get; }
        public string Source => "Core Microsoft SqlClient Data Provider";
    }

    /// <summary>
    /// Only IEnumerable here. SqlClient's collection also implements ICollection, with CopyTo.
    /// </summary>
    public sealed class SqlErrorCollection : IEnumerable
    {
        private readonly List<SqlError> _errors;

        internal SqlErrorCollection(params SqlError[] errors) => _errors = errors.ToList();

        public int Count => _errors.Count;

        public SqlError this[int index] => _errors[index];

        public IEnumerator GetEnumerator() => _errors.GetEnumerator();
    }

    public sealed class SqlInfoMessageEventArgs : EventArgs
    {
        internal SqlInfoMessageEventArgs(SqlException exception)
        {
            Errors = exception.Errors;
            Message = exception.Message;
        }

        public SqlErrorCollection Errors { get; }

        public string Message { get; }

        public string Source => "Core Microsoft SqlClient Data Provider";
    }

    public delegate void SqlInfoMessageEventHandler(object sender, SqlInfoMessageEventArgs e);
}
