// Stand-in for Enterprise Library's DataAccessor<T> and its SQL-string accessor: runs a query and maps each row.
using System.Data;
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public abstract class DataAccessor<TResult>
    {
        public abstract IEnumerable<TResult> Execute(params object[] parameterValues);
    }

    public class SqlStringAccessor<TResult> : DataAccessor<TResult>
    {
        private readonly Database _database;
        private readonly string _sqlString;
        private readonly IParameterMapper _parameterMapper;
        private readonly IRowMapper<TResult> _rowMapper;
        private readonly DbConnection _connection;

        public SqlStringAccessor(Database database, string sqlString, IParameterMapper parameterMapper, IRowMapper<TResult> rowMapper)
            : this(database, null, sqlString, parameterMapper, rowMapper)
        {
        }

        // With a connection the query runs on it (and its temporary tables); the connection stays open.
        internal SqlStringAccessor(Database database, DbConnection connection, string sqlString, IParameterMapper parameterMapper, IRowMapper<TResult> rowMapper)
        {
            _database = database ?? throw new ArgumentNullException(nameof(database));
            _sqlString = sqlString ?? throw new ArgumentNullException(nameof(sqlString));
            _rowMapper = rowMapper ?? throw new ArgumentNullException(nameof(rowMapper));
            _parameterMapper = parameterMapper;
            _connection = connection;
        }

        public override IEnumerable<TResult> Execute(params object[] parameterValues)
        {
            var command = _database.GetSqlStringCommand(_sqlString);
            if (_parameterMapper != null)
                _parameterMapper.AssignParameters(command, parameterValues ?? Array.Empty<object>());
            else if (parameterValues != null && parameterValues.Length > 0)
                throw new InvalidOperationException("The accessor has no parameter mapper, so it takes no parameter values.");

            return Read(command);
        }

        private IEnumerable<TResult> Read(DbCommand command)
        {
            using (command)
            {
                if (_connection != null)
                    command.Connection = _connection;
                using (IDataReader reader = _database.ExecuteReader(command))
                {
                    while (reader.Read())
                        yield return _rowMapper.MapRow(reader);
                }
            }
        }
    }
}
