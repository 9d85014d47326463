/*
 * Row mapping behind the builder: FieldMapping holds one member with either a column name or a row
 * function, and FieldRowMapper creates a new T per row and applies every mapping in list order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder
{
	/// <summary>
	/// One mapped field: filled from a column or computed from the entity.
	/// </summary>
	internal class FieldMapping<T>
	{
		public FieldMapping(MemberInfo member, string column, Func<IDataRecord, object> func)
		{
			Member = member;
			Column = column;
			Func = func;
			// The member must be a FieldInfo or a PropertyInfo; anything else fails this cast.
			MemberType = member is FieldInfo field ? field.FieldType : ((PropertyInfo)member).PropertyType;
		}

		public MemberInfo Member { get; }
		public string Column { get; }
		public Func<IDataRecord, object> Func { get; }
		public Type MemberType { get; }

		public void SetValue(T entity, object value)
		{
			if (Member is FieldInfo field)
				field.SetValue(entity, value);
			else
				((PropertyInfo)Member).SetValue(entity, value);
		}
	}

	/// <summary>
	/// Creates a T for each row and fills the mapped fields; NULL gives the field's default value.
	/// </summary>
	internal class FieldRowMapper<T> : IRowMapper<T> where T : new()
	{
		private readonly IList<FieldMapping<T>> _mappings;

		public FieldRowMapper(IList<FieldMapping<T>> mappings)
		{
			_mappings = mappings;
		}

		public T MapRow(IDataRecord row)
		{
			var entity = new T();
			foreach (var mapping in _mappings)
			{
				object value;
				if (mapping.Column != null)
				{
					// The column value is converted to the member's declared type.
					value = NullableValueConverter.ChangeType(row[mapping.Column], mapping.MemberType);
					// For a non-nullable value type a null result becomes its default, e.g. 0 for
					// int, so SetValue never receives null for such a member.
					if (value == null && mapping.MemberType.IsValueType && Nullable.GetUnderlyingType(mapping.MemberType) == null)
						value = Activator.CreateInstance(mapping.MemberType);
				}
				else
				{
					// Function results are set as returned, without conversion.
					value = mapping.Func(row);
				}
				mapping.SetValue(entity, value);
			}
			return entity;
		}
	}
}
