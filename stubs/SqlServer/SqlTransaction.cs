// Stand-in for SqlClient's SqlTransaction: wraps the SQLite transaction of a SqlConnection.
using System.Data;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace Microsoft.Data.SqlClient
{
    public class SqlTransaction : DbTransaction
    {
        private readonly SqlConnection _connection;

        internal SqlTransaction(SqlConnection connection, SqliteTransaction inner)
        {
            _connection = connection;
            Inner = inner;
            connection.CurrentTransaction = this;
        }

        internal SqliteTransaction Inner { get; }

        public new SqlConnection Connection => _connection;

        protected override DbConnection DbConnection => _connection;

        public override IsolationLevel IsolationLevel => Inner.IsolationLevel;

        public override void Commit()
        {
            Inner.Commit();
            Done();
        }

        public override void Rollback()
        {
            Inner.Rollback();
            Done();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Inner.Dispose();
                Done();
            }
            base.Dispose(disposing);
        }

        private void Done()
        {
            if (_connection.CurrentTransaction == this)
                _connection.CurrentTransaction = null;
        }
    }
}
