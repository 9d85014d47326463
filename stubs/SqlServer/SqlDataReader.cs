// Stand-in for SqlClient's SqlDataReader: reads a SQLite result and hands out values as SQL Server would
// type them, by the column's declared SQL Server type (uniqueidentifier -> Guid, int -> Int32, bit -> Boolean,
// datetime -> DateTime, decimal -> Decimal, ...); an untyped integer that fits comes back as Int32. It also reads the
// result sets a batch run by TSqlBatchRunner has gathered.
using System.Collections;
using System.Data;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace Microsoft.Data.SqlClient
{
    public class SqlDataReader : DbDataReader
    {
        private readonly DbDataReader _inner;
        private readonly SqlConnection _connection;
        private readonly CommandBehavior _behavior;
        private readonly SqliteCommand _command;

        internal SqlDataReader(DbDataReader inner, SqlConnection connection, CommandBehavior behavior, SqliteCommand command = null)
        {
            _inner = inner;
            _connection = connection;
            _behavior = behavior;
            _command = command;
        }

        public override int FieldCount => _inner.FieldCount;
        public override int Depth => _inner.Depth;
        public override bool HasRows => _inner.HasRows;
        public override bool IsClosed => _inner.IsClosed;
        public override int RecordsAffected => _inner.RecordsAffected;
        public override object this[int ordinal] => GetValue(ordinal);
        public override object this[string name] => GetValue(GetOrdinal(name));

        public override bool Read()
        {
            try { return _inner.Read(); }
            catch (SqliteException e) { throw new SqlException(e, _connection); }
        }

        public override bool NextResult()
        {
            try { return _inner.NextResult(); }
            catch (SqliteException e) { throw new SqlException(e, _connection); }
        }

        public override void Close()
        {
            _inner.Close();
            // Closing also disposes the command the reader came from, which SqlClient's reader
            // leaves to its caller to run again or dispose.
            _command?.Dispose();
            if ((_behavior & CommandBehavior.CloseConnection) != 0)
                _connection?.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }

        public override string GetName(int ordinal) => _inner.GetName(ordinal);
        public override int GetOrdinal(string name) => _inner.GetOrdinal(name);
        public override string GetDataTypeName(int ordinal) => _inner.GetDataTypeName(ordinal);

        public override Type GetFieldType(int ordinal) => DeclaredType(ordinal) ?? Natural(_inner.GetFieldType(ordinal));

        // A batch's result sets (a DataTableReader) are typed already.
        private Type Natural(Type type) => type == typeof(long) && _inner is not DataTableReader ? typeof(int) : type;

        // The .NET type of the column's declared SQL Server type, or null for an expression / unknown type.
        private Type DeclaredType(int ordinal)
        {
            var name = _inner.GetDataTypeName(ordinal)?.ToLowerInvariant() ?? string.Empty;
            int p = name.IndexOf('(');
            if (p >= 0) name = name.Substring(0, p);
            return ClrType(name.Trim().Trim('"'));
        }

        // The .NET type of a SQL Server type name (lower case, no length), or null for an unknown one.
        internal static Type ClrType(string name)
        {
            // A real column is not listed here, so its value comes back as SQLite reads it, a
            // double, where SqlClient gives a float (Single).
            return name switch
            {
                "uniqueidentifier" => typeof(Guid),
                "int" => typeof(int),
                "bigint" => typeof(long),
                "smallint" => typeof(short),
                "tinyint" => typeof(byte),
                "bit" => typeof(bool),
                "datetime" or "datetime2" or "date" or "smalldatetime" => typeof(DateTime),
                "datetimeoffset" => typeof(DateTimeOffset),
                "time" => typeof(TimeSpan),
                "decimal" or "numeric" or "money" or "smallmoney" => typeof(decimal),
                "float" or "double" => typeof(double),
                "nvarchar" or "varchar" or "nchar" or "char" or "ntext" or "text" or "xml" or "sysname" => typeof(string),
                "varbinary" or "binary" or "image" or "timestamp" or "rowversion" => typeof(byte[]),
                _ => null
            };
        }

        public override object GetValue(int ordinal)
        {
            if (_inner.IsDBNull(ordinal))
                return DBNull.Value;
            var type = DeclaredType(ordinal);
            if (type == null)
            {
                var value = _inner.GetValue(ordinal);
                return value is long l && l >= int.MinValue && l <= int.MaxValue && _inner is not DataTableReader ? (int)l : value;
            }
            if (type == typeof(Guid)) return _inner.GetGuid(ordinal);
            if (type == typeof(int)) return _inner.GetInt32(ordinal);
            if (type == typeof(long)) return _inner.GetInt64(ordinal);
            if (type == typeof(short)) return _inner.GetInt16(ordinal);
            if (type == typeof(byte)) return _inner.GetByte(ordinal);
            if (type == typeof(bool)) return _inner.GetBoolean(ordinal);
            if (type == typeof(DateTime)) return _inner.GetDateTime(ordinal);
            if (type == typeof(DateTimeOffset)) return _inner.GetFieldValue<DateTimeOffset>(ordinal);
            if (type == typeof(TimeSpan)) return _inner.GetFieldValue<TimeSpan>(ordinal);
            if (type == typeof(decimal)) return _inner.GetDecimal(ordinal);
            if (type == typeof(double)) return _inner.GetDouble(ordinal);
            if (type == typeof(string)) return _inner.GetString(ordinal);
            return _inner.GetFieldValue<byte[]>(ordinal);
        }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++) values[i] = GetValue(i);
            return count;
        }

        public override bool IsDBNull(int ordinal) => _inner.IsDBNull(ordinal);
        /// <summary>
        /// The typed getters go straight to SQLite's reader, which converts between stored types,
        /// unlike SqlClient, which throws InvalidCastException when the getter does not match the
        /// column's type (GetInt64 on an int column).
        /// </summary>
        public override bool GetBoolean(int ordinal) => _inner.GetBoolean(ordinal);
        public override byte GetByte(int ordinal) => _inner.GetByte(ordinal);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => _inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        public override char GetChar(int ordinal) => _inner.GetChar(ordinal);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => _inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        public override DateTime GetDateTime(int ordinal) => _inner.GetDateTime(ordinal);
        public override decimal GetDecimal(int ordinal) => _inner.GetDecimal(ordinal);
        public override double GetDouble(int ordinal) => _inner.GetDouble(ordinal);
        public override float GetFloat(int ordinal) => _inner.GetFloat(ordinal);
        public override Guid GetGuid(int ordinal) => _inner.GetGuid(ordinal);
        public override short GetInt16(int ordinal) => _inner.GetInt16(ordinal);
        public override int GetInt32(int ordinal) => _inner.GetInt32(ordinal);
        public override long GetInt64(int ordinal) => _inner.GetInt64(ordinal);
        public override string GetString(int ordinal) => _inner.GetString(ordinal);
        public override T GetFieldValue<T>(int ordinal) => _inner.GetFieldValue<T>(ordinal);
        public override IEnumerator GetEnumerator() => new DbEnumerator(this, (_behavior & CommandBehavior.CloseConnection) != 0);

        public override DataTable GetSchemaTable()
        {
            var table = _inner.GetSchemaTable();
            if (table == null || !table.Columns.Contains("DataType") || !table.Columns.Contains("DataTypeName")) return table;
            for (int i = 0; i < table.Rows.Count && i < FieldCount; i++)
            {
                var row = table.Rows[i];
                row["DataType"] = GetFieldType(i);
                // As SQL Server's schema: the type's base name, its declared length as ColumnSize (MAX as int.MaxValue),
                // 255 as precision and scale of a non-numeric column, no null in AllowDBNull, and IsUnique only for a
                // rowversion (SQL Server reports no unique index here, so a loaded DataTable gets no unique constraint).
                var declared = Convert.ToString(row["DataTypeName"]) ?? string.Empty;
                var open = declared.IndexOf('(');
                row["DataTypeName"] = (open < 0 ? declared : declared[..open]).Trim().ToLowerInvariant();
                var length = open < 0 ? null : declared[(open + 1)..].TrimEnd(')').Split(',')[0].Trim();
                if (length != null) row["ColumnSize"] = length.Equals("max", StringComparison.OrdinalIgnoreCase) ? int.MaxValue : int.Parse(length);
                if (row["NumericPrecision"] is DBNull) row["NumericPrecision"] = (short)255;
                if (row["NumericScale"] is DBNull) row["NumericScale"] = (short)255;
                if (row["AllowDBNull"] is DBNull) row["AllowDBNull"] = true;
                if (table.Columns.Contains("IsUnique")) row["IsUnique"] = row["DataTypeName"] is "timestamp" or "rowversion";
            }
            return table;
        }
    }
}
