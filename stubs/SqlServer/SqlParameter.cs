// Stand-in for SqlClient's SqlParameter: a SQLite parameter that also carries the SqlDbType.
using System.Data;
using Microsoft.Data.Sqlite;

namespace Microsoft.Data.SqlClient
{
    public class SqlParameter : SqliteParameter
    {
        private SqlDbType _sqlDbType = SqlDbType.NVarChar;

        public SqlParameter() { }

        public SqlParameter(string parameterName, object value) : base(parameterName, value) { }

        public SqlParameter(string parameterName, SqlDbType dbType) : base(parameterName, null) => SqlDbType = dbType;

        public SqlParameter(string parameterName, SqlDbType dbType, int size) : this(parameterName, dbType) => Size = size;

        public SqlDbType SqlDbType
        {
            get => _sqlDbType;
            set
            {
                _sqlDbType = value;
                // Variant and Xml fall to DbType.String here, unlike SqlClient, which maps Variant
                // to DbType.Object and Xml to DbType.Xml.
                DbType = value switch
                {
                    SqlDbType.UniqueIdentifier => DbType.Guid,
                    SqlDbType.Int => DbType.Int32,
                    SqlDbType.BigInt => DbType.Int64,
                    SqlDbType.SmallInt => DbType.Int16,
                    SqlDbType.TinyInt => DbType.Byte,
                    SqlDbType.Bit => DbType.Boolean,
                    SqlDbType.Float => DbType.Double,
                    SqlDbType.Real => DbType.Single,
                    SqlDbType.Decimal or SqlDbType.Money or SqlDbType.SmallMoney => DbType.Decimal,
                    SqlDbType.DateTime or SqlDbType.DateTime2 or SqlDbType.SmallDateTime or SqlDbType.Date => DbType.DateTime,
                    SqlDbType.DateTimeOffset => DbType.DateTimeOffset,
                    SqlDbType.Time => DbType.Time,
                    SqlDbType.Binary or SqlDbType.VarBinary or SqlDbType.Image or SqlDbType.Timestamp => DbType.Binary,
                    _ => DbType.String
                };
            }
        }

        // The value as stored in SQLite: Guids as upper-case text (EF Core's SQLite form), null as DBNull.
        internal static object ToSqlite(object value) => value switch
        {
            null => DBNull.Value,
            Guid guid => guid.ToString().ToUpperInvariant(),
            _ => value
        };
    }
}
