using System;
using System.Data;
using System.Data.Common;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data
{
	/// <summary>
	/// Runs commands inside the transaction of a TransactionManager when it has one open, else on
	/// its own connection.
	/// </summary>
	public static class Utility
	{
		public static int ExecuteNonQuery(TransactionManager transactionManager, DbCommand command)
		{
			if (transactionManager != null && transactionManager.IsOpen)
				return transactionManager.Database.ExecuteNonQuery(command, transactionManager.TransactionObject);
			return (transactionManager?.Database ?? DataRepository.Provider.CurrentDatabase).ExecuteNonQuery(command);
		}

		public static object ExecuteScalar(TransactionManager transactionManager, DbCommand command)
		{
			if (transactionManager != null && transactionManager.IsOpen)
				return transactionManager.Database.ExecuteScalar(command, transactionManager.TransactionObject);
			return (transactionManager?.Database ?? DataRepository.Provider.CurrentDatabase).ExecuteScalar(command);
		}

		public static IDataReader ExecuteReader(TransactionManager transactionManager, DbCommand command)
		{
			if (transactionManager != null && transactionManager.IsOpen)
				return transactionManager.Database.ExecuteReader(command, transactionManager.TransactionObject);
			return (transactionManager?.Database ?? DataRepository.Provider.CurrentDatabase).ExecuteReader(command);
		}

		/// <summary>
		/// Adds an input parameter; the parameter symbol is put in front of a bare name, null goes in as DBNull.
		/// </summary>
		public static void AddParameter(DbCommand command, string name, object value)
		{
			var parameter = command.CreateParameter();
			var symbol = DataRepository.Provider.SqlParameterSymbol;
			parameter.ParameterName = string.IsNullOrEmpty(symbol) || name.StartsWith(symbol, StringComparison.Ordinal) ? name : symbol + name;
			parameter.Direction = ParameterDirection.Input;
			if (value is ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CustomParamValue custom)
			{
				// A custom where clause's value names its own type (e.g. Xml for an id list).
				parameter.DbType = custom.ParamType;
				value = custom.ParamValue;
			}
			else if (value != null && value is not DBNull)
				parameter.DbType = GetDbTypeByType(value.GetType());
			parameter.Value = value ?? DBNull.Value;
			command.Parameters.Add(parameter);
		}

		/// <summary>
		/// Puts one parameter per value (name0, name1, ...) in place of the placeholder {name} in the command text,
		/// for an IN list; no values give NULL, which matches nothing.
		/// </summary>
		public static void AddArrayParameters<T>(this Microsoft.Practices.EnterpriseLibrary.Data.Database database, DbCommand command, string name, global::System.Collections.Generic.IEnumerable<T> values)
		{
			var names = new global::System.Collections.Generic.List<string>();
			foreach (var value in values ?? global::System.Linq.Enumerable.Empty<T>())
			{
				var parameterName = name + names.Count;
				AddParameter(command, parameterName, value);
				names.Add(parameterName);
			}
			command.CommandText = command.CommandText.Replace("{" + name + "}", names.Count == 0 ? "NULL" : string.Join(", ", names));
		}

		/// <summary>
		/// The DbType that holds values of the given .NET type.
		/// </summary>
		public static DbType GetDbTypeByType(Type type)
		{
			type = Nullable.GetUnderlyingType(type) ?? type;
			if (type.IsEnum)
				type = Enum.GetUnderlyingType(type);
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.Boolean: return DbType.Boolean;
				case TypeCode.Byte: return DbType.Byte;
				case TypeCode.SByte: return DbType.SByte;
				case TypeCode.Int16: return DbType.Int16;
				case TypeCode.UInt16: return DbType.UInt16;
				case TypeCode.Int32: return DbType.Int32;
				case TypeCode.UInt32: return DbType.UInt32;
				case TypeCode.Int64: return DbType.Int64;
				case TypeCode.UInt64: return DbType.UInt64;
				case TypeCode.Single: return DbType.Single;
				case TypeCode.Double: return DbType.Double;
				case TypeCode.Decimal: return DbType.Decimal;
				case TypeCode.DateTime: return DbType.DateTime;
				case TypeCode.Char:
				case TypeCode.String: return DbType.String;
			}
			if (type == typeof(Guid)) return DbType.Guid;
			if (type == typeof(byte[])) return DbType.Binary;
			if (type == typeof(DateTimeOffset)) return DbType.DateTimeOffset;
			if (type == typeof(TimeSpan)) return DbType.Time;
			return DbType.Object;
		}
	}
}
