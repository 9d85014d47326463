using System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader
{
	/// <summary>
	/// Reads the columns of the current row by name; a NULL column gives null (or the default value
	/// for the non-nullable getters).
	/// </summary>
	public interface INullableReader
	{
		bool IsDBNull(string name);
		object GetValue(string name);
		string GetString(string name);
		int GetInt32(string name);
		Guid GetGuid(string name);
		string GetNullableString(string name);
		Guid? GetNullableGuid(string name);
		int? GetNullableInt32(string name);
		double? GetNullableDouble(string name);
		DateTime? GetNullableDateTime(string name);
		object GetNullableValue(string name);
		// the same by column position
		Guid GetGuid(int i);
		string GetNullableString(int i);
		int? GetNullableInt32(int i);
		DateTime? GetNullableDateTime(int i);
		object GetNullableValue(int i);
	}
}
