/*
 * Converts between typed object lists and DataTables in both directions by reflection. A column is
 * named after a property's SqlColumn attribute when present, otherwise after the property. Only
 * properties that IsRelevantPropertyInfo accepts take part: value-type, string and byte[]
 * properties with a getter and no NotMapped attribute, or every property when the type is
 * ExportInformation. Writing turns nulls into DBNull. Reading creates each object with its
 * parameterless constructor and converts a few values whose stored type differs from the property
 * type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Linq;
using System.Reflection;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ImportExport;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Helper
{
    public static class DatatableObjectConverter
    {
        /// <summary>
        /// Creates a datatable from a generic list. Attributes SQLTableName and SQLColumnname are used if exists for table- and columnname.
        /// From Nullable&lt;&gt; returns the underlyingtype to set it as a datacolumntype (only base types are supported)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dataList">List which will be converted</param>
        /// <param name="name">Optional name for the datatable. If not set, the attribute SQLTableName or the classname will be used</param>
        /// <returns></returns>
        public static DataTable CreateDatatableFromList<T>(IEnumerable<T> dataList, string name = null)
        {
            var tableName = typeof(T).GetAttributeValue((SqlTableAttribute x) => x.TableName);

            var dt = new DataTable(name ?? tableName ?? typeof(T).Name);

            foreach (var info in typeof(T).GetProperties())
            {
                var columnName = info.GetAttributeValue((SqlColumnAttribute x) => x.ColumnName) ?? info.Name;
                if (IsRelevantPropertyInfo<T>(info))
                {
                    // A DataColumn does not accept a Nullable type, so a Nullable<X> property gets
                    // a column of X and its nulls are stored as DBNull.
                    if (FieldDataTypeHelper.IsNullable(info.PropertyType))
                    {
                        // Nullable properties
                        var column = new DataColumn(columnName, Nullable.GetUnderlyingType(info.PropertyType))
                                         {
                                             AllowDBNull = true
                                         };
                        dt.Columns.Add(column);
                    }
                    else
                    {
                        // Other properties keep their own type as the column type. Two properties
                        // mapping to the same column name make Columns.Add throw a
                        // DuplicateNameException.
                        dt.Columns.Add(columnName, info.PropertyType);
                    }
                }
            }

            foreach (var item in dataList)
            {
                var dr = dt.NewRow();
                // Properties and column names are resolved again for each item by the same rule as
                // the column pass, so every relevant property finds the column created for it.
                foreach (var info in typeof(T).GetProperties())
                {
                    var columnName = info.GetAttributeValue((SqlColumnAttribute x) => x.ColumnName) ?? info.Name;
                    if (IsRelevantPropertyInfo<T>(info))
                    {
                        // Null is written as DBNull, the value a DataRow uses for a missing entry.
                        if (info.GetValue(item, null) == null)
                        {
                            dr[columnName] = DBNull.Value;
                        }
                        else
                        {
                            dr[columnName] = info.GetValue(item, null);
                        }
                    }
                }

                dt.Rows.Add(dr);
            }

            return dt;
        }

        /// <summary>
        /// Creates a List of items from a datatable. The corresponding Datatablecolumn must have the same name as a normal .NET-property or with the attribute SQLColumnname.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dataTable"></param>
        public static List<T> CreateObjectListFromDatatable<T>(DataTable dataTable)
        {
            //Prepare the fieldproperties
            List<PropertyInfo> lstProperties = new();
            List<T> resultList = new();

            // A null table gives an empty list rather than an exception.
            if (dataTable == null)
            {
                return new List<T>();
            }

            // The relevant properties are collected once and reused for every row.
            foreach (var info in typeof(T).GetProperties())
            {
                if (IsRelevantPropertyInfo<T>(info))
                {
                    lstProperties.Add(info);
                }
            }

            foreach (DataRow row in dataTable.Rows)
            {
                var item = Activator.CreateInstance<T>();
                foreach (PropertyInfo info in lstProperties)
                {
                    var columnName = info.GetAttributeValue((SqlColumnAttribute x) => x.ColumnName) ?? info.Name;
                    // A property without a matching column keeps whatever value the constructor
                    // gave it.
                    if (row.Table.Columns.Contains(columnName))
                    {
                        object value = row[columnName];
                        if (value == DBNull.Value)
                        {
                            // DBNull sets null only on reference and Nullable properties. A plain
                            // value-type property keeps its constructor value.
                            if (!info.PropertyType.IsValueType || FieldDataTypeHelper.IsNullable(info.PropertyType))
                            {
                                info.SetValue(item, null, null);
                            }
                        }
                        else if (value.GetType() == info.PropertyType)
                        {
                            // An exact type match is assigned directly, without conversion.
                            info.SetValue(item, value, null);
                        }
                        // Special Conversions
                        else
                        {
                            // Check if value is in enumformat
                            if (FieldDataTypeHelper.IsNullable(info.PropertyType))
                            {
                                // For a Nullable enum property, an int value becomes the enum
                                // through Enum.ToObject: 2 stored for a property of type E?
                                // becomes (E)2. The continue skips the assignment below.
                                var enumType = Nullable.GetUnderlyingType(info.PropertyType);
                                if (enumType != null && enumType.IsEnum)
                                {
                                    if (value is int)
                                    {
                                        info.SetValue(item, Enum.ToObject(enumType, value), null);
                                        continue;
                                    }
                                }
                            }
                            // NullableBool to bool
                            if (info.PropertyType == typeof(bool?) && value is int intValue)
                            {
                                // A bool? property stored as an int becomes true only for 1; 0 or
                                // any other number gives false.
                                info.SetValue(item, intValue == 1, null);
                            }
                            else
                            {
                                // Any other mismatch is passed to SetValue unconverted, which
                                // throws ArgumentException when the value cannot be assigned to
                                // the property type.
                                info.SetValue(item, value, null);
                            }
                        }
                    }
                }

                resultList.Add(item);
            }

            return resultList;
        }

        /// <summary>
        /// ExportInformation is accepted before the NotMapped check, so every one of its properties
        /// counts, whatever its type or attributes.
        /// </summary>
        private static bool IsRelevantPropertyInfo<T>(PropertyInfo property)
        {
            // Special Case for export information
            if (typeof(T) == typeof(ExportInformation))
            {
                return true;
            }
            var type = property.PropertyType;
            // IsValueType already covers primitives, enums, structs and Nullable types, so string
            // and byte[] are the only reference types admitted.
            var isRelevant = type.IsPrimitive ||
                               type.IsValueType ||
                               type == typeof(string) ||
                               type == typeof(byte[]);

            if (property.GetCustomAttributes(typeof(NotMappedAttribute), true).Any())
            {
                return false;
            }
            // Properties without a public getter are left out, since their value cannot be read
            // for a column.
            return isRelevant == true && property.GetGetMethod() != null;
        }
    }
}
