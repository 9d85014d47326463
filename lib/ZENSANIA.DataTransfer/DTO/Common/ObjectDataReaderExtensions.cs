using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace ZENSANIA.DataTransfer.DTO.Common
{
    /// <summary>
    /// Reads a list of objects as rows (for SqlBulkCopy): one column per public readable property, named after it.
    /// </summary>
    public static class ObjectDataReaderExtensions
    {
        public static IDataReader AsObjectDataReader<T>(this IEnumerable<T> items)
        {
            var properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0).ToList();
            var table = new DataTable(typeof(T).Name);
            foreach (var property in properties)
                table.Columns.Add(property.Name, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
            foreach (var item in items ?? Enumerable.Empty<T>())
                table.Rows.Add(properties.Select(p => p.GetValue(item) ?? DBNull.Value).ToArray());
            return table.CreateDataReader();
        }
    }
}
