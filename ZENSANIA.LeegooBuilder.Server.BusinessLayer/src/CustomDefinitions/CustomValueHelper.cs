/*
 * Turns stored custom values, which arrive as strings with an upper-case SQL-style type name, into
 * typed SerializableObject wrappers, and maps the same type names to CLR types. Matching is exact
 * and case-sensitive, so "int" takes the default branch. Unknown type names never throw: values
 * become a descriptive string and types fall back to String.
 */
using ZENSANIA.DataTransfer.DTO.DynamicCollection;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomDefinitions;

public static class CustomValueHelper {
    /// <summary>
    /// Exact, case-sensitive matches only: "yes" counts as true, "Yes" or "TRUE" as false.
    /// </summary>
    static readonly List<string> _booleanTrueValues = new() { "1", "true", "yes" };

    public static SerializableObject ConvertToSerializableObject(string customDataType, string stringValue) {
        string?           value;

        switch (customDataType) {
            case "DATETIME":

                DateTime? date = DataAccess.Core.CommonUtils.ConvertCustomValueStringToDateTime(stringValue);

                // An unconvertible string leaves the date null and so StringValue null; otherwise
                // the invariant culture keeps the text independent of the server locale.
                value = date?.ToString(System.Globalization.CultureInfo.InvariantCulture);

                return new SerializableObject {
                    StringValue = value,
                    TypeName    = "DateTime",
                    TypeCode    = TypeCode.DateTime
                };

            case "FLOAT":

                // Float, string and int values pass through unchanged; only the type tags are set,
                // with no parsing here.
                return new SerializableObject {
                    StringValue = stringValue,
                    TypeName    = "Double",
                    TypeCode    = TypeCode.Double
                };

            case "NVARCHAR":
                
                return new SerializableObject {
                    StringValue = stringValue,
                    TypeName    = "String",
                    TypeCode    = TypeCode.String
                };

            case "INT":

                return new SerializableObject {
                    StringValue = stringValue,
                    TypeName    = "Int64",
                    TypeCode    = TypeCode.Int64
                };

            case "BOOLEAN":

                return new SerializableObject {
                    StringValue = _booleanTrueValues.Contains(stringValue).ToString(),
                    TypeName    = "Boolean",
                    TypeCode    = TypeCode.Boolean
                };

            case "DATE":

                DateTime? date2 = DataAccess.Core.CommonUtils.ConvertCustomValueStringToDateTime(stringValue);

                // Keeps only the date part, so a value at 14:30 becomes midnight of the same day,
                // still with a time component in the text.
                value = date2?.Date.ToString(System.Globalization.CultureInfo.InvariantCulture);

                // TypeCode has no DateOnly member, so DateTime is used and TypeName tells a date
                // from a date-time.
                return new SerializableObject {
                    StringValue = value,
                    TypeName    = "DateOnly",
                    TypeCode    = TypeCode.DateTime
                };
            
            default:
                return new SerializableObject {
                    StringValue = $"unsupported data type 'customDataType' [{customDataType}]",
                    TypeName    = "String",
                    TypeCode    = TypeCode.String
                };
        }
    }

    public static Type ConvertStringToType(string customDataType) {
        switch (customDataType) {
            case "INT":

                // INT maps to Int64, matching the Int64 tag in ConvertToSerializableObject.
                return typeof(Int64);

            case "FLOAT":

                return typeof(Double);

            case "NVARCHAR":

                return typeof(String);

            case "DATETIME":

                return typeof(DateTime);

            case "BOOLEAN":

                return typeof(Boolean);

            case "DATE":

                return typeof(DateOnly);
            
            default:
                
                return typeof(String);
        }
    }
}
