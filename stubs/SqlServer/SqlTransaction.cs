// Stand-in for SqlClient's SqlTransaction: wraps the SQLite transaction of a SqlConnection; once committed or
// rolled back it has no connection.
using System.Data;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace Microsoft.Data.SqlClient
{
    public class SqlTransaction : DbTransaction
    {
        private readonly SqlConnection _connection;
        private bool _completed;

        internal SqlTransaction(SqlConnection connection, SqliteTransaction inner)
        {
            _connection = connection;
            Inner = inner;
            connection.CurrentTransaction = this;
        }

        internal SqliteTransaction Inner { get; }

        public new SqlConnection Connection => _completed ? null : _connection;

        protected override DbConnection DbConnection => Connection;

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
            _completed = true;
            if (_connection.CurrentTransaction == this)
                _connection.CurrentTransaction = null;
        }
    }
}
