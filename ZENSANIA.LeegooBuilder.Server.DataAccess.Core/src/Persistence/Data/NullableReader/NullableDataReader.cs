/*
 * Decorates an IDataReader: navigation, schema and raw access are forwarded unchanged, while the
 * numeric, boolean, date and guid getters convert the raw value instead of calling the reader's
 * typed getter. The nullable getters, by name or by position, pass the raw value through
 * NullableValueConverter to the requested type. Closing or disposing the wrapper closes or
 * disposes the wrapped reader.
 */
using System;
using System.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader
{
	/// <summary>
	/// Wraps a data reader: the ordinary reader members are passed on, the named getters give null
	/// for NULL columns.
	/// </summary>
	public class NullableDataReader : IDataReader, INullableReader
	{
		private readonly IDataReader _reader;

		public NullableDataReader(IDataReader dataReader)
		{
			// A null reader is rejected at construction.
			_reader = dataReader ?? throw new ArgumentNullException(nameof(dataReader));
		}

		public object this[int i] => _reader[i];
		public object this[string name] => _reader[name];
		public int Depth => _reader.Depth;
		public bool IsClosed => _reader.IsClosed;
		public int RecordsAffected => _reader.RecordsAffected;
		public int FieldCount => _reader.FieldCount;

		public bool Read() => _reader.Read();
		public bool NextResult() => _reader.NextResult();
		public void Close() => _reader.Close();
		public DataTable GetSchemaTable() => _reader.GetSchemaTable();
		public void Dispose() => _reader.Dispose();

		/// <summary>
		/// Converting through Convert accepts any convertible column type, so a numeric column can
		/// be read as bool or a decimal column as double; a NULL column makes these conversions
		/// throw.
		/// </summary>
		public bool GetBoolean(int i) => Convert.ToBoolean(_reader.GetValue(i));
		public byte GetByte(int i) => _reader.GetByte(i);
		public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) => _reader.GetBytes(i, fieldOffset, buffer, bufferoffset, length);
		public char GetChar(int i) => _reader.GetChar(i);
		public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) => _reader.GetChars(i, fieldoffset, buffer, bufferoffset, length);
		public IDataReader GetData(int i) => _reader.GetData(i);
		public string GetDataTypeName(int i) => _reader.GetDataTypeName(i);
		public DateTime GetDateTime(int i) => NullableValueConverter.ToDateTime(_reader.GetValue(i));
		public decimal GetDecimal(int i) => Convert.ToDecimal(_reader.GetValue(i));
		public double GetDouble(int i) => Convert.ToDouble(_reader.GetValue(i));
		public Type GetFieldType(int i) => _reader.GetFieldType(i);
		public float GetFloat(int i) => Convert.ToSingle(_reader.GetValue(i));
		public Guid GetGuid(int i) => NullableValueConverter.ToGuid(_reader.GetValue(i));
		public short GetInt16(int i) => Convert.ToInt16(_reader.GetValue(i));
		public int GetInt32(int i) => Convert.ToInt32(_reader.GetValue(i));
		public long GetInt64(int i) => Convert.ToInt64(_reader.GetValue(i));
		public string GetName(int i) => _reader.GetName(i);
		public int GetOrdinal(string name) => _reader.GetOrdinal(name);
		/// <summary>
		/// GetString and the byte, char and raw value getters use the wrapped reader's own methods.
		/// </summary>
		public string GetString(int i) => _reader.GetString(i);
		public object GetValue(int i) => _reader.GetValue(i);
		public int GetValues(object[] values) => _reader.GetValues(values);
		public bool IsDBNull(int i) => _reader.IsDBNull(i);

		/// <summary>
		/// Named lookups resolve the column through the wrapped reader on every call.
		/// </summary>
		public bool IsDBNull(string name) => _reader.IsDBNull(_reader.GetOrdinal(name));
		public object GetValue(string name) => _reader[name];
		public bool GetBoolean(string name) => Convert.ToBoolean(_reader[name]);
		public string GetString(string name) => (string)NullableValueConverter.ChangeType(_reader[name], typeof(string));
		/// <summary>
		/// GetInt32 and GetBoolean by name use Convert directly, so a NULL column throws there.
		/// </summary>
		public int GetInt32(string name) => Convert.ToInt32(_reader[name]);
		public Guid GetGuid(string name) => NullableValueConverter.ToGuid(_reader[name]);
		/// <summary>
		/// These convert to the non-nullable type and cast to its nullable form, so a null result
		/// becomes null.
		/// </summary>
		public string GetNullableString(string name) => (string)GetNullableValue(name, typeof(string));
		public Guid? GetNullableGuid(string name) => (Guid?)GetNullableValue(name, typeof(Guid));
		public int? GetNullableInt32(string name) => (int?)GetNullableValue(name, typeof(int));
		public double? GetNullableDouble(string name) => (double?)GetNullableValue(name, typeof(double));
		public DateTime? GetNullableDateTime(string name) => (DateTime?)GetNullableValue(name, typeof(DateTime));

		/// <summary>
		/// Returns the raw value without conversion, with DBNull turned into null.
		/// </summary>
		public object GetNullableValue(string name)
		{
			var value = _reader[name];
			return value is DBNull ? null : value;
		}


		public string GetNullableString(int i) => (string)NullableValueConverter.ChangeType(_reader.GetValue(i), typeof(string));
		public int? GetNullableInt32(int i) => (int?)NullableValueConverter.ChangeType(_reader.GetValue(i), typeof(int));
		public DateTime? GetNullableDateTime(int i) => (DateTime?)NullableValueConverter.ChangeType(_reader.GetValue(i), typeof(DateTime));
		/// <summary>
		/// Unlike its named twin, this checks IsDBNull before reading the value.
		/// </summary>
		public object GetNullableValue(int i) => _reader.IsDBNull(i) ? null : _reader.GetValue(i);

		private object GetNullableValue(string name, Type type)
		{
			return NullableValueConverter.ChangeType(_reader[name], type);
		}
	}
}
