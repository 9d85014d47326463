// Stand-in for Enterprise Library's MapBuilder<T>: builds an IRowMapper<T> that fills properties from the columns of a row.
using System.Data;
using System.Linq.Expressions;
using System.Reflection;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public static class MapBuilder<TResult> where TResult : new()
    {
        // Every public settable property from the column of the same name.
        public static IMapBuilderContext<TResult> MapAllProperties()
        {
            var context = new MapBuilderContext<TResult>();
            foreach (var property in typeof(TResult).GetProperties(BindingFlags.Public | BindingFlags.Instance))
                if (property.GetSetMethod() != null && property.GetIndexParameters().Length == 0)
                    context.Set(property, property.Name);
            return context;
        }

        public static IMapBuilderContext<TResult> MapNoProperties() => new MapBuilderContext<TResult>();

        public static IRowMapper<TResult> BuildAllProperties() => MapAllProperties().Build();
    }

    public interface IMapBuilderContext<TResult>
    {
        IMapBuilderContextMap<TResult, TMember> Map<TMember>(Expression<Func<TResult, TMember>> property);

        IMapBuilderContext<TResult> MapByName<TMember>(Expression<Func<TResult, TMember>> property);

        IMapBuilderContext<TResult> DoNotMap<TMember>(Expression<Func<TResult, TMember>> property);

        IRowMapper<TResult> Build();
    }

    public interface IMapBuilderContextMap<TResult, TMember>
    {
        /// <summary>
        /// Only ToColumn is offered here; Enterprise Library's column map also has WithFunc, which
        /// fills the property from a function of the whole row.
        /// </summary>
        IMapBuilderContext<TResult> ToColumn(string columnName);
    }

    internal class MapBuilderContext<TResult> : IMapBuilderContext<TResult> where TResult : new()
    {
        private readonly Dictionary<PropertyInfo, string> _columns = new Dictionary<PropertyInfo, string>();

        internal void Set(PropertyInfo property, string column) => _columns[property] = column;

        public IMapBuilderContextMap<TResult, TMember> Map<TMember>(Expression<Func<TResult, TMember>> property)
            => new ColumnMap<TMember>(this, GetProperty(property));

        public IMapBuilderContext<TResult> MapByName<TMember>(Expression<Func<TResult, TMember>> property)
        {
            var info = GetProperty(property);
            Set(info, info.Name);
            return this;
        }

        public IMapBuilderContext<TResult> DoNotMap<TMember>(Expression<Func<TResult, TMember>> property)
        {
            _columns.Remove(GetProperty(property));
            return this;
        }

        public IRowMapper<TResult> Build() => new PropertyRowMapper<TResult>(_columns.ToList());

        private static PropertyInfo GetProperty<TMember>(Expression<Func<TResult, TMember>> property)
        {
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            if (body is MemberExpression member && member.Member is PropertyInfo info)
                return typeof(TResult).GetProperty(info.Name, BindingFlags.Public | BindingFlags.Instance) ?? info;
            throw new ArgumentException("The expression must select a property of " + typeof(TResult).Name + ".", nameof(property));
        }

        private class ColumnMap<TMember> : IMapBuilderContextMap<TResult, TMember>
        {
            private readonly MapBuilderContext<TResult> _context;
            private readonly PropertyInfo _property;

            public ColumnMap(MapBuilderContext<TResult> context, PropertyInfo property)
            {
                _context = context;
                _property = property;
            }

            public IMapBuilderContext<TResult> ToColumn(string columnName)
            {
                _context.Set(_property, columnName);
                return _context;
            }
        }
    }

    // Creates a TResult for each row; a NULL column leaves the property at its default value.
    internal class PropertyRowMapper<TResult> : IRowMapper<TResult> where TResult : new()
    {
        private readonly List<KeyValuePair<PropertyInfo, string>> _columns;

        public PropertyRowMapper(List<KeyValuePair<PropertyInfo, string>> columns)
        {
            _columns = columns;
        }

        public TResult MapRow(IDataRecord row)
        {
            var result = new TResult();
            foreach (var column in _columns)
            {
                var value = row[column.Value];
                if (value == null || value is DBNull)
                    continue;
                column.Key.SetValue(result, ConvertValue(value, column.Key.PropertyType));
            }
            return result;
        }

        private static object ConvertValue(object value, Type type)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value))
                return value;
            if (target.IsEnum)
                return value is string text ? Enum.Parse(target, text, true) : Enum.ToObject(target, Convert.ChangeType(value, Enum.GetUnderlyingType(target)));
            if (target == typeof(Guid))
                return value is byte[] bytes ? new Guid(bytes) : Guid.Parse(value.ToString());
            if (target == typeof(bool) && value is string flag)
                return flag == "1" || (flag != "0" && bool.Parse(flag));
            return Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
