/*
 * Converts values to target types and maps between SQL column type names, the FieldDataType enum
 * and CLR types. All three ConvertFieldValue overloads funnel into ChangeType, which unwraps a
 * Nullable<T> target before calling Convert.ChangeType. GetFieldDataType(string, bool) turns a
 * database type name into an enum member, and GetFieldDataType(FieldDataType) turns that member
 * into a System type by building a type name from the member's own name. FieldDataTypeByName and
 * GetFieldDataType(string) go from an enum member name to the member and then to the type. The Is*
 * predicates sort enum members into kind groups.
 */
#region Using Directives

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

using System;

#endregion

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
	public static class FieldDataTypeHelper
    {
        /// <summary>
        /// Convert.ChangeType does not accept Nullable&lt;T&gt; as a target, so the target is
        /// replaced by T first; for example, an int? target with the value "42" yields a boxed 42,
        /// and a null value for int? returns null without converting.
        /// </summary>
        public static object ChangeType(Type conversionType, object value, IFormatProvider provider)
        {
            if (conversionType == null)
            {
                throw new ArgumentNullException("conversionType");
            }

            if (conversionType.IsGenericType && conversionType.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
            {
                if (value == null)
                {
                    return null;
                }

                // After this line a nullable target is treated exactly like its underlying value
                // type.
                conversionType = Nullable.GetUnderlyingType(conversionType);
            }

            return Convert.ChangeType(value, conversionType, provider);
        }

        /// <summary>
        /// A nullable T such as int? still takes the Nullable&lt;T&gt; branch in ChangeType,
        /// because typeof(T) keeps the Nullable wrapper.
        /// </summary>
        public static object ConvertFieldValue<T>(object value, IFormatProvider provider)
        {
            return ConvertFieldValue(typeof(T), value, provider);
        }

        public static object ConvertFieldValue(Type conversionType, object value, IFormatProvider provider)
        {
            return ChangeType(conversionType, value, provider);
        }

        /// <summary>
        /// Passes a null provider, so the converter uses its default culture.
        /// </summary>
        public static object ConvertFieldValue(Type conversionType, object value)
        {
            return ConvertFieldValue(conversionType, value, null);
        }

        /// <summary>
        /// Enum.TryParse without ignoreCase matches member names case-sensitively and also accepts
        /// numeric strings; a null or unmatched name gives false, which becomes null here.
        /// </summary>
        public static FieldDataType? FieldDataTypeByName(string fieldDataTypeName)
        {
            if (!Enum.TryParse(fieldDataTypeName, out FieldDataType fieldDataType))
            {
                return null;
            }

            return fieldDataType;
        }

        /// <summary>
        /// The name comparison is case-insensitive. A null or unlisted name (e.g. "bit", "money",
        /// "xml") yields Unknown. String and ArrayByte ignore allowNulls, because reference types
        /// carry null themselves.
        /// </summary>
        public static FieldDataType GetFieldDataType(this string dataTypeName, bool allowNulls)
        {
            // Stays Unknown when no case below matches.
            FieldDataType dataType = FieldDataType.Unknown;
            switch (dataTypeName?.ToLower())
            {
                case "nvarchar":
                case "varchar":
                case "text":
                case "ntext":
                    dataType = FieldDataType.String;
                    break;
                case "char":
                case "nchar":
                    dataType = allowNulls ? FieldDataType.CharNullable : FieldDataType.Char;
                    break;
                case "int":
                    dataType = allowNulls ? FieldDataType.Int32Nullable : FieldDataType.Int32;
                    break;
                case "bigint":
                    dataType = allowNulls ? FieldDataType.Int64Nullable : FieldDataType.Int64;
                    break;
                case "smallint":
                    dataType = allowNulls ? FieldDataType.Int16Nullable : FieldDataType.Int16;
                    break;
                case "tinyint":
                    dataType = allowNulls ? FieldDataType.ByteNullable : FieldDataType.Byte;
                    break;
                case "uniqueidentifier":
                    dataType = allowNulls ? FieldDataType.GuidNullable : FieldDataType.Guid;
                    break;
                case "real":
                    dataType = allowNulls ? FieldDataType.SingleNullable : FieldDataType.Single;
                    break;
                case "numeric":
                case "decimal":
                    dataType = allowNulls ? FieldDataType.DecimalNullable : FieldDataType.Decimal;
                    break;
                // SQL "float" is 64-bit, so it maps to Double; "real" above is 32-bit and maps to
                // Single.
                case "float":
                    dataType = allowNulls ? FieldDataType.DoubleNullable : FieldDataType.Double;
                    break;
                case "date":
                    dataType = allowNulls ? FieldDataType.DateNullable : FieldDataType.Date;
                    break;
                // Three SQL date-time types collapse to one DateTime kind.
                case "datetime":
                case "datetime2":
                case "smalldatetime":
                    dataType = allowNulls ? FieldDataType.DateTimeNullable : FieldDataType.DateTime;
                    break;
                case "datetimeoffset":
                    dataType = allowNulls ? FieldDataType.DateTimeOffsetNullable : FieldDataType.DateTimeOffset;
                    break;
                case "image":
                case "binary":
                case "varbinary":
                    dataType = FieldDataType.ArrayByte;
                    break;
            }

            return dataType;
        }

        /// <summary>
        /// Date kinds are first redirected to their DateTime counterparts, so "System.Date" is
        /// never looked up. A nullable member name has "Nullable" removed and is wrapped in
        /// Nullable`1. For example, Int32Nullable gives "System.Nullable`1[[System.Int32]]", which
        /// is typeof(int?), and Int32 gives "System.Int32".
        /// </summary>
        public static Type GetFieldDataType(this FieldDataType dataType)
        {
            dataType = dataType switch
            {
                FieldDataType.DateNullable => FieldDataType.DateTimeNullable,
                FieldDataType.Date => FieldDataType.DateTime,
                _ => dataType,
            };
            var name = Enum.GetName(typeof(FieldDataType), dataType);
            if (name?.EndsWith("Nullable") == true)
            {
                return Type.GetType("System.Nullable`1[[System." + name.Replace("Nullable", "") + "]]")!;
            }
            else
            {
                return Type.GetType("System." + name)!;
            }
        }

        /// <summary>
        /// Returns null when the name is not an enum member. Otherwise the result is the member's
        /// CLR type, so "DateNullable" yields Nullable&lt;DateTime&gt;.
        /// </summary>
        public static Type? GetFieldDataType(string fieldDataTypeName)
        {
            var fieldDataType = FieldDataTypeByName(fieldDataTypeName);
            if (!fieldDataType.HasValue)
            {
                return null;
            }

            return fieldDataType.Value.GetFieldDataType();
        }

        /// <summary>
        /// No SQL name in GetFieldDataType(string, bool) maps to a Boolean kind.
        /// </summary>
        public static bool IsBoolean(this FieldDataType dataType)
        {
            return dataType is FieldDataType.Boolean or FieldDataType.BooleanNullable;
        }

        public static bool IsChar(this FieldDataType dataType)
        {
            return dataType is FieldDataType.CharNullable or FieldDataType.Char;
        }

        public static bool IsDate(this FieldDataType dataType)
        {
            return dataType is FieldDataType.DateNullable or FieldDataType.Date;
        }

        public static bool IsDateTime(this FieldDataType dataType)
        {
            return dataType is FieldDataType.DateTimeNullable or FieldDataType.DateTime;
        }

        public static bool IsDecimal(this FieldDataType dataType)
        {
            return dataType is FieldDataType.DecimalNullable or FieldDataType.Decimal;
        }

        /// <summary>
        /// Decimal kinds count as floating here as well as Double, while Single is grouped under
        /// IsInteger.
        /// </summary>
        public static bool IsFloat(this FieldDataType dataType)
        {
            return dataType is FieldDataType.DoubleNullable or FieldDataType.Double
                or FieldDataType.DecimalNullable or FieldDataType.Decimal;
        }

        /// <summary>
        /// Single and SingleNullable are grouped with the integer kinds here.
        /// </summary>
        public static bool IsInteger(this FieldDataType dataType)
        {
            return dataType is FieldDataType.Int16Nullable or FieldDataType.Int16
                or FieldDataType.Int32Nullable or FieldDataType.Int32
                or FieldDataType.Int64Nullable or FieldDataType.Int64
                or FieldDataType.SByteNullable or FieldDataType.SByte
                or FieldDataType.SingleNullable or FieldDataType.Single
                or FieldDataType.UInt32Nullable or FieldDataType.UInt32
                or FieldDataType.UInt16Nullable or FieldDataType.UInt16
                or FieldDataType.UInt64Nullable or FieldDataType.UInt64;
        }

        /// <summary>
        /// True only for Nullable&lt;&gt; types. It gives the same test as the generic check in
        /// ChangeType.
        /// </summary>
        public static bool IsNullable(this Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }

        /// <summary>
        /// Char kinds count as strings as well as String itself.
        /// </summary>
        public static bool IsString(this FieldDataType dataType)
        {
            return dataType is FieldDataType.String or FieldDataType.CharNullable
                or FieldDataType.Char;
        }

        /// <summary>
        /// Returns T for Nullable&lt;T&gt;; any other type comes back unchanged.
        /// </summary>
        internal static Type GetNonNullableType(this Type type)
        {
            return IsNullable(type) ? type.GetGenericArguments()[0] : type;
        }
    }
}
