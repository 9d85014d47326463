using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data
{
	/// <summary>
	/// Table and column names from the mapping attributes, and the generic insert, update and
	/// delete of tracked entities built from them.
	/// </summary>
	public static class DataHelper
	{
		private static readonly ConcurrentDictionary<Type, IList<MappedMember>> MembersCache = new ConcurrentDictionary<Type, IList<MappedMember>>();
		private static readonly ConcurrentDictionary<Type, IList<PropertyInfo>> KeysCache = new ConcurrentDictionary<Type, IList<PropertyInfo>>();

		/// <summary>
		/// The table of the type (DatabaseTableMapping).
		/// </summary>
		public static string GetTableName(this Type type)
		{
			var attribute = type.GetCustomAttribute<DatabaseTableMappingAttribute>(true);
			if (attribute == null)
				throw new InvalidOperationException($"The type {type.FullName} has no table mapping.");
			return attribute.TableName;
		}

		/// <summary>
		/// The column of a property or field of the type (DatabaseFieldMapping).
		/// </summary>
		public static string GetFieldName(this Type type, string memberName)
		{
			foreach (var member in type.GetMember(memberName, MemberTypes.Property | MemberTypes.Field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
			{
				var attribute = member.GetCustomAttribute<DatabaseFieldMappingAttribute>(true);
				if (attribute != null)
					return attribute.DbField;
			}
			throw new InvalidOperationException($"The member {type.Name}.{memberName} has no field mapping.");
		}

		/// <summary>
		/// The properties that form the primary key of the type.
		/// </summary>
		public static IList<PropertyInfo> KeyPropertiesCache(this Type type)
		{
			return KeysCache.GetOrAdd(type, t => t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.Where(p => p.GetCustomAttribute<DatabaseFieldMappingAttribute>(true)?.IsPrimaryKey == true)
				.ToList());
		}

		/// <summary>
		/// The mapped properties of the type by column name.
		/// </summary>
		public static Dictionary<string, PropertyInfo> GetDatabaseFieldsByTypeProperties(this Type type)
		{
			var result = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);
			foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				var attribute = property.GetCustomAttribute<DatabaseFieldMappingAttribute>(true);
				if (attribute != null && !string.IsNullOrEmpty(attribute.DbField) && !result.ContainsKey(attribute.DbField))
					result.Add(attribute.DbField, property);
			}
			return result;
		}

		public static PropertyInfo GetPropertyByFieldName(Type type, string fieldName)
		{
			return GetDatabaseFieldsByTypeProperties(type).TryGetValue(fieldName ?? string.Empty, out var property) ? property : null;
		}

		/// <summary>
		/// With a transaction manager and a provider set to DatabaseGuidInitialization the database
		/// makes the id (SqlNewGuid); else it is made here, time-ordered like the database's
		/// sequential ids.
		/// </summary>
		public static Guid GetNewGuid(TransactionManager transactionManager)
		{
			if (transactionManager == null || !DataRepository.Provider.DatabaseGuidInitialization)
				return Guid.CreateVersion7();
			using (var command = transactionManager.Database.GetSqlStringCommand(DataRepository.Provider.SqlNewGuid))
			{
				command.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
				return NullableValueConverter.ToGuid(Utility.ExecuteScalar(transactionManager, command));
			}
		}

		public static void Save<T>(TransactionManager transactionManager, T item, ICoreStartupInfo coreStartupInfo) where T : IObjectWithChangeTracker
		{
			Save(transactionManager, new[] { item }, null, null, null, coreStartupInfo);
		}

		/// <summary>
		/// Saves the items in their own transaction.
		/// </summary>
		public static void Save<T>(this IEnumerable<T> items, Action<TransactionManager, T> beforeSave, Action<TransactionManager, T> afterSave, Action<T> forEach, ICoreStartupInfo coreStartupInfo = null) where T : IObjectWithChangeTracker
		{
			using (var transactionManager = DataRepository.Provider.CreateTransaction())
			{
				transactionManager.BeginTransaction();
				try
				{
					Save(transactionManager, items, beforeSave, afterSave, forEach, coreStartupInfo);
					transactionManager.Commit();
				}
				catch
				{
					transactionManager.Rollback();
					throw;
				}
			}
		}

		/// <summary>
		/// Writes each item by its change state: Added is inserted, Modified updated, Deleted
		/// deleted, Unchanged left alone. beforeSave and afterSave run around the statement of every
		/// item, an unchanged one too (its children may have changed; a proposal saves its configuration
		/// before itself); the state is read after beforeSave, which may change it (a user setting's insert
		/// becomes an update, an empty exchange rate is left out). forEach runs last.
		/// </summary>
		public static void Save<T>(TransactionManager transactionManager, IEnumerable<T> items, Action<TransactionManager, T> beforeSave, Action<TransactionManager, T> afterSave, Action<T> forEach, ICoreStartupInfo coreStartupInfo = null) where T : IObjectWithChangeTracker
		{
			if (items == null)
				return;
			// A trackable collection's removed items (its DeletedItems) are deleted first; once written they leave that list.
			var trackable = items as TrackableCollection<T>;
			foreach (var item in trackable != null ? trackable.ToList() : items.ToList())
			{
				if (item == null)
					continue;
				beforeSave?.Invoke(transactionManager, item);
				var state = item.ChangeTracker.State;
				if (state != ObjectState.Unchanged)
				{
					if (state.HasFlag(ObjectState.Deleted))
					{
						Delete(transactionManager, item);
					}
					else if (state.HasFlag(ObjectState.Added))
					{
						if (item is IControlFields addedControlFields)
							coreStartupInfo?.AssignRecControlFields(addedControlFields);
						Insert(transactionManager, item);
					}
					else if (state.HasFlag(ObjectState.Modified))
					{
						if (!(item is IBaseControlFields locked && locked.IsLockUpdate))
						{
							if (item is IControlFields changedControlFields)
								coreStartupInfo?.AssignChgControlFields(changedControlFields);
							Update(transactionManager, item);
						}
					}
				}
				afterSave?.Invoke(transactionManager, item);
				if (state != ObjectState.Unchanged)
					item.AcceptChanges();
				forEach?.Invoke(item);
			}
			trackable?.DeletedItems.Clear();
		}

		/// <summary>
		/// Deletes the row of T with the given key values (in the order of the key properties).
		/// </summary>
		public static int DeleteRecodByPrimaryKey<T>(params object[] primaryKeyValues)
		{
			var type = typeof(T);
			var keys = KeyPropertiesCache(type);
			if (keys.Count == 0 || primaryKeyValues == null || primaryKeyValues.Length != keys.Count)
				throw new ArgumentException($"{type.Name} needs {keys.Count} key values.", nameof(primaryKeyValues));
			var database = DataRepository.Provider.CurrentDatabase;
			var values = keys.Select((k, i) => (GetFieldName(type, k.Name), primaryKeyValues[i])).ToList();
			using (var command = database.GetSqlStringCommand($"DELETE FROM {FormatTable(type)} WHERE {BuildCondition(values, 0)}"))
			{
				command.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
				AddValues(command, values, 0);
				return database.ExecuteNonQuery(command);
			}
		}

		public static IEnumerable<T> Query<T>(TransactionManager transactionManager, string sql, IRowMapper<T> rowMapper, object parameters)
		{
			using (var command = transactionManager.Database.GetSqlStringCommand(sql))
			{
				command.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
				AddParameters(command, parameters);
				return Read(transactionManager, command, rowMapper);
			}
		}

		/// <summary>
		/// Adds one parameter for each public property of the object (e.g. an anonymous type), named after the
		/// property; where the command text does not name it, the n-th property binds @pn as the SQL's numbered
		/// parameters (new { DATEFROM, DATETO } for DATUMVON=@p1 and DATUMBIS=@p2).
		/// </summary>
		internal static void AddParameters(DbCommand command, object parameters)
		{
			if (parameters == null)
				return;
			var properties = parameters.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
			for (var i = 0; i < properties.Length; i++)
			{
				var named = Regex.IsMatch(command.CommandText ?? "", "@" + Regex.Escape(properties[i].Name) + @"\b", RegexOptions.IgnoreCase);
				Utility.AddParameter(command, named ? properties[i].Name : "p" + (i + 1), ToDbValue(properties[i].GetValue(parameters)));
			}
		}

		/// <summary>
		/// Maps each row with the mapper, or without one converts the first column to T.
		/// </summary>
		internal static List<T> Read<T>(TransactionManager transactionManager, DbCommand command, IRowMapper<T> rowMapper)
		{
			var result = new List<T>();
			using (var reader = new NullableDataReader(Utility.ExecuteReader(transactionManager, command)))
			{
				while (reader.Read())
				{
					if (rowMapper != null)
						result.Add(rowMapper.MapRow(reader));
					else
						result.Add((T)(NullableValueConverter.ChangeType(reader.GetValue(0), typeof(T)) ?? default(T)));
				}
			}
			return result;
		}

		private static void Insert(TransactionManager transactionManager, object item)
		{
			var type = item.GetType();
			var values = GetMappedMembers(type).Select(m => (m.Field, m.GetValue(item))).ToList();
			var expressions = values.Select((v, i) => ParameterName(i)).ToList();
			AddCustomParams(item is ICustomizableObjectWithChangeTracker customizable ? customizable.CustomSqlInsertParams : null, values, expressions);
			var sql = new StringBuilder();
			sql.Append("INSERT INTO ").Append(FormatTable(type)).Append(" (")
				.Append(string.Join(", ", values.Select(v => FormatField(v.Field))))
				.Append(") VALUES (")
				.Append(string.Join(", ", expressions))
				.Append(')');
			Execute(transactionManager, sql.ToString(), values, 0);
		}

		private static void Update(TransactionManager transactionManager, object item)
		{
			var type = item.GetType();
			var members = GetMappedMembers(type);
			var values = members.Where(m => !m.IsPrimaryKey).Select(m => (m.Field, m.GetValue(item))).ToList();
			var expressions = values.Select((v, i) => ParameterName(i)).ToList();
			AddCustomParams(item is ICustomizableObjectWithChangeTracker customizable ? customizable.CustomSqlUpdateParams : null, values, expressions);
			UpdateColumns(transactionManager, item, values, expressions);
		}

		/// <summary>
		/// Sets the given columns of the item's row (found by its key).
		/// </summary>
		internal static void UpdateColumns(TransactionManager transactionManager, object item, List<(string Field, object Value)> values, List<string> expressions = null)
		{
			if (values.Count == 0)
				return;
			var type = item.GetType();
			expressions ??= values.Select((v, i) => ParameterName(i)).ToList();
			var keys = GetKeyValues(item, GetMappedMembers(type));
			var sql = "UPDATE " + FormatTable(type) + " SET "
				+ string.Join(", ", values.Select((v, i) => FormatField(v.Field) + " = " + expressions[i]))
				+ " WHERE " + BuildCondition(keys, values.Count);
			Execute(transactionManager, sql, values.Concat(keys).ToList(), 0);
		}

		/// <summary>
		/// Adds custom columns; a parameter expression (e.g. a conversion of the parameter) replaces the plain parameter.
		/// </summary>
		private static void AddCustomParams(IList<CustomParam> customParams, List<(string Field, object Value)> values, List<string> expressions)
		{
			if (customParams == null)
				return;
			foreach (var customParam in customParams)
			{
				var name = ParameterName(values.Count);
				values.Add((customParam.ColumnName, customParam.Value));
				expressions.Add(string.IsNullOrEmpty(customParam.ParamExpression) ? name : customParam.ParamExpression.Replace(DataRepository.Provider.SqlParameterSymbol + customParam.ParamName, name));
			}
		}

		private static void Delete(TransactionManager transactionManager, object item)
		{
			var type = item.GetType();
			var keys = GetKeyValues(item, GetMappedMembers(type));
			Execute(transactionManager, "DELETE FROM " + FormatTable(type) + " WHERE " + BuildCondition(keys, 0), keys, 0);
		}

		private static List<(string Field, object Value)> GetKeyValues(object item, IList<MappedMember> members)
		{
			var keys = members.Where(m => m.IsPrimaryKey).Select(m => (m.Field, m.GetValue(item))).ToList();
			if (keys.Count == 0)
				throw new InvalidOperationException($"The type {item.GetType().FullName} has no primary key mapping.");
			return keys;
		}

		private static void Execute(TransactionManager transactionManager, string sql, IList<(string Field, object Value)> values, int firstIndex)
		{
			using (var command = transactionManager.Database.GetSqlStringCommand(sql))
			{
				command.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
				AddValues(command, values, firstIndex);
				Utility.ExecuteNonQuery(transactionManager, command);
			}
		}

		private static string BuildCondition(IList<(string Field, object Value)> keys, int firstIndex)
		{
			return string.Join(" AND ", keys.Select((k, i) => FormatField(k.Field) + " = " + ParameterName(firstIndex + i)));
		}

		private static void AddValues(DbCommand command, IList<(string Field, object Value)> values, int firstIndex)
		{
			for (var i = 0; i < values.Count; i++)
				Utility.AddParameter(command, ParameterName(firstIndex + i), ToDbValue(values[i].Value));
		}

		private static string ParameterName(int index)
		{
			return DataRepository.Provider.SqlParameterSymbol + "v" + index;
		}

		private static string FormatTable(Type type)
		{
			return FormatField(GetTableName(type));
		}

		private static string FormatField(string name)
		{
			var format = DataRepository.Provider.SqlFieldNameFormatString;
			return string.IsNullOrEmpty(format) ? name : string.Format(format, name);
		}

		private static object ToDbValue(object value)
		{
			switch (value)
			{
				case null:
					return DBNull.Value;
				case Enum enumValue:
					return Convert.ChangeType(enumValue, Enum.GetUnderlyingType(enumValue.GetType()));
				case char character:
					return character.ToString();
				default:
					return value;
			}
		}

		/// <summary>
		/// One column per mapped member; a property wins over a field mapped to the same column.
		/// </summary>
		private static IList<MappedMember> GetMappedMembers(Type type)
		{
			return MembersCache.GetOrAdd(type, t =>
			{
				var result = new List<MappedMember>();
				var columns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
				var flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
				foreach (var member in t.GetProperties(flags).Where(p => p.GetIndexParameters().Length == 0 && p.CanRead).Cast<MemberInfo>().Concat(t.GetFields(flags)))
				{
					var attribute = member.GetCustomAttribute<DatabaseFieldMappingAttribute>(true);
					if (attribute == null || string.IsNullOrEmpty(attribute.DbField) || !columns.Add(attribute.DbField))
						continue;
					result.Add(new MappedMember(member, attribute.DbField, attribute.IsPrimaryKey));
				}
				return result;
			});
		}

		private sealed class MappedMember
		{
			private readonly MemberInfo _member;

			public MappedMember(MemberInfo member, string field, bool isPrimaryKey)
			{
				_member = member;
				Field = field;
				IsPrimaryKey = isPrimaryKey;
			}

			public string Field { get; }

			public bool IsPrimaryKey { get; }

			public object GetValue(object item)
			{
				return _member is PropertyInfo property ? property.GetValue(item) : ((FieldInfo)_member).GetValue(item);
			}
		}
	}
}
