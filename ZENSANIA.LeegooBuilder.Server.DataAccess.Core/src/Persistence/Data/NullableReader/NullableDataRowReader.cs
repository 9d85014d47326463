/*
 * Reads a DataRow's columns by name or index behind the same getters as the data reader. Every
 * typed getter except GetInt32 passes the cell through NullableValueConverter. In the nullable
 * getters and GetString, a DBNull cell comes back as null. GetGuid and GetInt32 need a value to be
 * present.
 */
using System;
using System.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader
{
	/// <summary>
	/// Reads the columns of a DataRow through the same getters as NullableDataReader.
	/// </summary>
	public class NullableDataRowReader : INullableReader
	{
		private readonly DataRow _row;

		public NullableDataRowReader(DataRow dataRow)
		{
			// The row is checked once here, so every getter can index _row directly.
			_row = dataRow ?? throw new ArgumentNullException(nameof(dataRow));
		}

		public object this[string name] => _row[name];

		public bool IsDBNull(string name) => _row.IsNull(name);
		public object GetValue(string name) => _row[name];
		/// <summary>
		/// This uses the same conversion as GetNullableString, so a DBNull cell also gives null
		/// here.
		/// </summary>
		public string GetString(string name) => (string)NullableValueConverter.ChangeType(_row[name], typeof(string));
		public int GetInt32(string name) => Convert.ToInt32(_row[name]);
		public Guid GetGuid(string name) => NullableValueConverter.ToGuid(_row[name]);
		public string GetNullableString(string name) => (string)NullableValueConverter.ChangeType(_row[name], typeof(string));
		public Guid? GetNullableGuid(string name) => (Guid?)NullableValueConverter.ChangeType(_row[name], typeof(Guid));
		/// <summary>
		/// A DBNull cell gives null. A string "42" goes through Convert.ChangeType to a boxed int
		/// 42, which unboxes as int?.
		/// </summary>
		public int? GetNullableInt32(string name) => (int?)NullableValueConverter.ChangeType(_row[name], typeof(int));
		public double? GetNullableDouble(string name) => (double?)NullableValueConverter.ChangeType(_row[name], typeof(double));
		public DateTime? GetNullableDateTime(string name) => (DateTime?)NullableValueConverter.ChangeType(_row[name], typeof(DateTime));

		public Guid GetGuid(int i) => NullableValueConverter.ToGuid(_row[i]);
		public string GetNullableString(int i) => (string)NullableValueConverter.ChangeType(_row[i], typeof(string));
		public int? GetNullableInt32(int i) => (int?)NullableValueConverter.ChangeType(_row[i], typeof(int));
		public DateTime? GetNullableDateTime(int i) => (DateTime?)NullableValueConverter.ChangeType(_row[i], typeof(DateTime));
		/// <summary>
		/// IsNull checks the cell before it is read, so DBNull becomes null and other values pass
		/// through unconverted.
		/// </summary>
		public object GetNullableValue(int i) => _row.IsNull(i) ? null : _row[i];

		public object GetNullableValue(string name)
		{
			var value = _row[name];
			return value is DBNull ? null : value;
		}

	}
}
