/*
 * Turns raw column values into the CLR types that entities hold. ChangeType is the entry point: it
 * maps null and DBNull to null and returns values already of the target type as they are. Guid and
 * DateTime go through ToGuid and ToDateTime. Bool, enum, char and byte[] targets get special
 * handling for text, and everything else falls to Convert.ChangeType with invariant culture.
 */
using System;
using System.Globalization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader
{
	/// <summary>
	/// Converts column values to the types the entities hold. Database NULL (and null) become null.
	/// </summary>
	public static class NullableValueConverter
	{
		public static bool IsNull(object value)
		{
			return value == null || value is DBNull;
		}

		public static Guid ToGuid(object value)
		{
			switch (value)
			{
				case Guid guid:
					return guid;
				case string text:
					return Guid.Parse(text);
				// Only a 16-byte array becomes a Guid. Any other value must already be a boxed
				// Guid for the cast to succeed.
				case byte[] bytes when bytes.Length == 16:
					return new Guid(bytes);
				default:
					return (Guid)value;
			}
		}

		public static DateTime ToDateTime(object value)
		{
			if (value is string text)
				return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			if (value is DateTimeOffset offset)
				return offset.DateTime;
			return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Converts a non-null column value to the given type (or the underlying type of a nullable).
		/// </summary>
		public static object ChangeType(object value, Type type)
		{
			if (IsNull(value))
				return null;
			// For a target of int?, the target becomes int, so the boxed result unboxes as either
			// int or int? at the caller.
			var target = Nullable.GetUnderlyingType(type) ?? type;
			if (target.IsInstanceOfType(value))
				return value;
			if (target == typeof(Guid))
				return ToGuid(value);
			if (target == typeof(DateTime))
				return ToDateTime(value);
			if (target == typeof(bool) && value is string boolText)
				return boolText == "1" || bool.Parse(boolText);
			if (target.IsEnum)
			{
				if (value is string enumText)
					return Enum.Parse(target, enumText, true);
				// For an enum backed by int, a long 2 is first converted to int 2, then boxed as
				// that enum member.
				return Enum.ToObject(target, Convert.ChangeType(value, Enum.GetUnderlyingType(target), CultureInfo.InvariantCulture));
			}
			if (target == typeof(char) && value is string charText)
				return charText.Length > 0 ? charText[0] : '\0';
			if (target == typeof(string))
				return Convert.ToString(value, CultureInfo.InvariantCulture);
			if (target == typeof(byte[]) && value is string base64)
				return Convert.FromBase64String(base64);
			return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
		}
	}
}
