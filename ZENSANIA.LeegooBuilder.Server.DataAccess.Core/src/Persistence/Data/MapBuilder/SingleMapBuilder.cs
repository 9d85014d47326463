using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder
{
	/// <summary>
	/// A row mapper that reads the first column as T (NULL gives default).
	/// </summary>
	public static class SingleMapBuilder<T>
	{
		public static IRowMapper<T> Build()
		{
			return new SingleRowMapper();
		}

		private class SingleRowMapper : IRowMapper<T>
		{
			public T MapRow(IDataRecord row)
			{
				var value = NullableValueConverter.ChangeType(row.GetValue(0), typeof(T));
				return value == null ? default : (T)value;
			}
		}
	}
}
