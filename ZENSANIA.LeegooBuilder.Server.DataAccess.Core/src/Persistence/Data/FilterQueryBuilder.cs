/*
 * Builds a SQL WHERE clause and its parameter lists by reflecting over the public properties of a
 * filter object that carry a clause attribute. Every constructor funnels into the five-argument
 * one, which runs AppendClauses once, joins an optional extra clause and fixes the results in
 * read-only properties. Each condition adds its values to two parallel lists, name and value at
 * the same index, which ParamsName, ParamsValue and ParamsMapper expose afterwards. Plain
 * attributes become column comparisons, IN lists or IS NULL. Custom attributes call a named method
 * of the filter that returns its own clause and parameters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data
{
	/// <summary>
	/// Turns a filter into a WHERE clause with named parameters. Each set property with a filter
	/// clause attribute gives one condition (in the attributes' Order); unset properties are left
	/// out unless UseNullValue is set. A logical operator other than None joins all conditions
	/// (and the extra clause) with that operator; with None each condition uses its own operator
	/// and the extra clause is joined with AND.
	/// </summary>
	public class FilterQueryBuilder
	{
		/// <summary>
		/// Kept parallel to _paramsValue, so the name at index i belongs to the value at index i;
		/// both lists are only filled from methods the constructor runs.
		/// </summary>
		private readonly List<string> _paramsName = new List<string>();
		private readonly List<object> _paramsValue = new List<object>();

		public FilterQueryBuilder(FilterQuery filterQuery)
			: this(filterQuery, null, LogicalOperatorType.None, null)
		{
		}

		public FilterQueryBuilder(FilterQuery filterQuery, string extendWhere)
			: this(filterQuery, extendWhere, LogicalOperatorType.None, null)
		{
		}

		public FilterQueryBuilder(FilterQuery filterQuery, LogicalOperatorType logicalOperator)
			: this(filterQuery, null, logicalOperator, null)
		{
		}

		public FilterQueryBuilder(FilterQuery filterQuery, string extendWhere, LogicalOperatorType logicalOperator)
			: this(filterQuery, extendWhere, logicalOperator, null)
		{
		}

		public FilterQueryBuilder(FilterQuery filterQuery, string extendWhere, LogicalOperatorType logicalOperator, string orderBy)
		{
			var where = new StringBuilder();
			if (filterQuery != null)
				AppendClauses(where, filterQuery, logicalOperator);
			if (!string.IsNullOrWhiteSpace(extendWhere))
			{
				// Only Or joins the extra clause with OR; None and And both give AND. With filter
				// conditions C1 OR C2 and extendWhere X = 1 the result is (C1 OR C2) AND (X = 1);
				// the brackets keep the filter's own OR from binding to the extra clause.
				if (where.Length > 0)
				{
					where.Insert(0, "(").Append(')');
					where.Append(logicalOperator == LogicalOperatorType.Or ? " OR " : " AND ");
				}
				where.Append('(').Append(extendWhere).Append(')');
			}
			WhereClause = where.ToString();
			// An explicit orderBy wins; otherwise the filter's OrderBy is used, which is null when
			// there is no filter.
			OrderBy = string.IsNullOrEmpty(orderBy) ? filterQuery?.OrderBy : orderBy;
			// Without a filter the row limit is -1 and is flagged as unlimited.
			MaxRowNumber = filterQuery?.MaxRowNumber ?? -1;
			MaxRowNumberUnlimited = filterQuery == null || filterQuery.MaxRowNumberUnlimited;
		}

		public string WhereClause { get; }

		public string OrderBy { get; }

		public long MaxRowNumber { get; }

		public bool MaxRowNumberUnlimited { get; }

		/// <summary>
		/// Each access returns a new array copy; ParamsMapper likewise builds a new mapper over
		/// these names on every read.
		/// </summary>
		public string[] ParamsName => _paramsName.ToArray();

		public object[] ParamsValue => _paramsValue.ToArray();

		public IParameterMapper ParamsMapper => new CustomParameterMapper(ParamsName);

		private void AppendClauses(StringBuilder where, FilterQuery filterQuery, LogicalOperatorType logicalOperator)
		{
			// Attributes are looked up including inherited ones, and properties without one are
			// ignored. Sorting by Order, then by the position reflection returned, keeps the
			// sequence stable when two attributes share an Order.
			var clauses = filterQuery.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.Select((property, index) => (property, index, attribute: property.GetCustomAttribute<FilterQueryClauseAttributeBase>(true)))
				.Where(x => x.attribute != null)
				.OrderBy(x => x.attribute.Order).ThenBy(x => x.index);

			foreach (var (property, _, attribute) in clauses)
			{
				var value = property.GetValue(filterQuery);
				string condition;
				if (attribute is CustomFilterQueryClauseAttribute custom)
					condition = GetCustomCondition(filterQuery, custom, value);
				else
					condition = GetCondition((FilterQueryClauseAttribute)attribute, value);
				// An empty condition is skipped entirely, so it adds neither a joining operator
				// nor its bracket.
				if (string.IsNullOrEmpty(condition))
					continue;

				if (where.Length > 0)
				{
					// The operator goes before the current condition and comes from the builder
					// unless that is None, otherwise from this condition's own attribute; the
					// first condition gets none.
					var op = logicalOperator != LogicalOperatorType.None ? logicalOperator : attribute.LogicalOperator;
					where.Append(op == LogicalOperatorType.Or ? " OR " : " AND ");
				}
				// Each of the three Open variants writes one '(' before the condition, and each
				// Close variant one ')' after it; brackets are not counted or balanced here.
				if (attribute.RoundBracket == RoundBracketType.Open || attribute.RoundBracket == RoundBracketType.Open2 || attribute.RoundBracket == RoundBracketType.Open3)
					where.Append('(');
				where.Append(condition);
				if (attribute.RoundBracket == RoundBracketType.Close || attribute.RoundBracket == RoundBracketType.Close2 || attribute.RoundBracket == RoundBracketType.Close3)
					where.Append(')');
			}
		}

		private string GetCustomCondition(FilterQuery filterQuery, CustomFilterQueryClauseAttribute attribute, object value)
		{
			// The property value only decides whether the clause applies; the called method reads
			// whatever it needs from the filter itself.
			if (IsEmpty(value) && !attribute.UseNullValue)
				return null;
			// The method is found by name among public and non-public instance methods and must
			// take no parameters, otherwise the lookup returns null and the next line throws.
			var method = filterQuery.GetType().GetMethod(attribute.MethodGetWhere, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
			if (method == null)
				throw new InvalidOperationException($"The filter {filterQuery.GetType().Name} has no method {attribute.MethodGetWhere}.");
			var clause = method.Invoke(filterQuery, null) as CustomWhereClause;
			if (clause == null || string.IsNullOrWhiteSpace(clause.WhereClause))
				return null;
			// Custom parameter names are added as they come, without the renaming AddParameter
			// applies; a name with no matching value gets null.
			if (clause.ParamsName != null)
			{
				for (var i = 0; i < clause.ParamsName.Length; i++)
				{
					_paramsName.Add(clause.ParamsName[i]);
					_paramsValue.Add(clause.ParamsValue != null && i < clause.ParamsValue.Length ? clause.ParamsValue[i] : null);
				}
			}
			return "(" + clause.WhereClause + ")";
		}

		private string GetCondition(FilterQueryClauseAttribute attribute, object value)
		{
			// Qualified as Table.Field when DbTable is set, e.g. Item.Name.
			var column = string.IsNullOrEmpty(attribute.DbTable) ? attribute.DbField : attribute.DbTable + "." + attribute.DbField;
			if (IsEmpty(value))
				return attribute.UseNullValue ? column + " IS NULL" : null;

			// Any non-string sequence becomes an IN list with one parameter per element. An empty
			// sequence yields no condition, and NotEqual turns the list into NOT IN; other
			// equality operators are ignored for lists.
			if (value is IEnumerable values && !(value is string))
			{
				var names = new List<string>();
				foreach (var item in values)
					names.Add(AddParameter(attribute.DbField, item));
				if (names.Count == 0)
					return null;
				var list = column + " IN (" + string.Join(", ", names.Select(n => DataRepository.Provider.SqlParameterSymbol + n)) + ")";
				return attribute.EqualityOperator == EqualityOperatorType.NotEqual ? "NOT " + list : list;
			}

			// For Like, '*' acts as a wildcard, and text with no '%' is matched anywhere: "abc"
			// becomes "%abc%" while "ab*" becomes "ab%".
			if (attribute.EqualityOperator == EqualityOperatorType.Like)
			{
				var text = Convert.ToString(value).Replace('*', '%');
				if (!text.Contains('%'))
					text = "%" + text + "%";
				value = text;
			}
			var name = AddParameter(attribute.DbField, value);
			return column + " " + GetOperator(attribute.EqualityOperator) + " " + DataRepository.Provider.SqlParameterSymbol + name;
		}

		private string AddParameter(string baseName, object value)
		{
			// A name already used, ignoring case, gets the current count plus one as suffix: if
			// Status is the only parameter so far, a second Status value is named Status_2.
			var name = baseName;
			if (_paramsName.Contains(name, StringComparer.OrdinalIgnoreCase))
				name = baseName + "_" + (_paramsName.Count + 1);
			_paramsName.Add(name);
			// Enum values are stored as their underlying integral value.
			_paramsValue.Add(value is Enum e ? Convert.ChangeType(e, Enum.GetUnderlyingType(e.GetType())) : value);
			return name;
		}

		private static bool IsEmpty(object value)
		{
			// Only null and the empty string count as unset; whitespace, zero or false are real
			// values.
			return value == null || (value is string text && text.Length == 0);
		}

		private static string GetOperator(EqualityOperatorType equalityOperator)
		{
			switch (equalityOperator)
			{
				case EqualityOperatorType.NotEqual: return "<>";
				case EqualityOperatorType.Greater: return ">";
				case EqualityOperatorType.Less: return "<";
				case EqualityOperatorType.LessOrEqual: return "<=";
				case EqualityOperatorType.GreaterOrEqual: return ">=";
				case EqualityOperatorType.Like: return "LIKE";
				default: return "=";
			}
		}
	}
}
