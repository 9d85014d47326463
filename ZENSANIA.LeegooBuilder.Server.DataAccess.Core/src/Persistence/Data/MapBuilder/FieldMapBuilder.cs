/*
 * Fluent builder that collects how each field or property of T is filled from a data row and then
 * produces a FieldRowMapper. Map returns a small FieldMap helper bound to the builder; its
 * ToColumn or WithFunc adds the mapping back and returns the builder for further calls. Each
 * member has at most one mapping, the latest one winning, and DoNotMap removes it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder
{
	/// <summary>
	/// Builds a row mapper for T from field-to-column mappings; a member can also be computed from
	/// the row by a function. Column mappings are applied first, function mappings after them.
	/// </summary>
	public class FieldMapBuilder<T> : IFieldMapBuilderContext<T> where T : new()
	{
		/// <summary>
		/// Holds at most one entry per member, in insertion order.
		/// </summary>
		private readonly List<FieldMapping<T>> _mappings = new List<FieldMapping<T>>();

		public static FieldMapBuilder<T> MapNoFields()
		{
			return new FieldMapBuilder<T>();
		}

		/// <summary>
		/// Every public instance field filled from the column of the same name.
		/// </summary>
		public static FieldMapBuilder<T> MapAllFields()
		{
			var builder = new FieldMapBuilder<T>();
			// Only public, non-readonly instance fields are taken, not properties; each maps to
			// the column of its own name.
			foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !f.IsInitOnly))
				builder.Add(new FieldMapping<T>(field, field.Name, null));
			return builder;
		}

		public IFieldMapBuilderContextMap<T, TMember> Map<TMember>(Expression<Func<T, TMember>> member)
		{
			return new FieldMap<TMember>(this, GetMember(member));
		}

		public IFieldMapBuilderContext<T> DoNotMap<TMember>(Expression<Func<T, TMember>> member)
		{
			var memberInfo = GetMember(member);
			_mappings.RemoveAll(m => m.Member == memberInfo);
			return this;
		}

		public IRowMapper<T> Build()
		{
			// Column mappings keep their relative order and come before all function mappings.
			return new FieldRowMapper<T>(_mappings.Where(m => m.Column != null).Concat(_mappings.Where(m => m.Column == null)).ToList());
		}

		private void Add(FieldMapping<T> mapping)
		{
			// Removing the old entry first makes a repeated mapping of the same member replace it
			// and move it to the end.
			_mappings.RemoveAll(m => m.Member == mapping.Member);
			_mappings.Add(mapping);
		}

		private static MemberInfo GetMember<TMember>(Expression<Func<T, TMember>> member)
		{
			// A conversion around the member, as in x => (object)x.Id, is unwrapped; anything
			// other than a field or property access throws.
			var body = member.Body is UnaryExpression unary ? unary.Operand : member.Body;
			if (body is MemberExpression memberExpression && (memberExpression.Member is FieldInfo || memberExpression.Member is PropertyInfo))
				return memberExpression.Member;
			throw new ArgumentException("The expression must select a field or property of " + typeof(T).Name + ".", nameof(member));
		}

		private class FieldMap<TMember> : IFieldMapBuilderContextMap<T, TMember>
		{
			private readonly FieldMapBuilder<T> _builder;
			private readonly MemberInfo _member;

			public FieldMap(FieldMapBuilder<T> builder, MemberInfo member)
			{
				_builder = builder;
				_member = member;
			}

			public IFieldMapBuilderContext<T> ToColumn(string columnName)
			{
				_builder.Add(new FieldMapping<T>(_member, columnName, null));
				return _builder;
			}

			public IFieldMapBuilderContext<T> WithFunc(Func<IDataRecord, TMember> func)
			{
				// The typed result is boxed to object so that every mapping shares one function
				// signature.
				_builder.Add(new FieldMapping<T>(_member, null, row => func(row)));
				return _builder;
			}
		}
	}
}
