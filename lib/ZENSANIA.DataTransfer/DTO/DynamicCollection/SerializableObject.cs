/*
 * Wraps a value as invariant-culture text, its type name and its TypeCode, so it can be
 * serialized; DataAsObject turns the text back. The constructor stores strings unchanged, DateTime
 * in round-trip form, Guid in its default text, other convertible primitives as invariant text,
 * and anything else as JSON with TypeCode Object. On reading, the null, Empty, Object and String
 * codes return the text, except that a Guid type name is parsed back into a Guid.
 */
using System.Globalization;
using System.Runtime.Serialization;
using System.Text.Json;

namespace ZENSANIA.DataTransfer.DTO.DynamicCollection
{
    /// <summary>
    /// A value of a simple type kept as invariant text with its type, so it can be transferred and stored.
    /// Values of other types are kept as JSON.
    /// </summary>
    [DataContract]
    public class SerializableObject
    {
        public SerializableObject()
        {
        }

        public SerializableObject(object value)
        {
            if (value == null) return;
            var type = value.GetType();
            TypeName = type.Name;
            // A Guid reports TypeCode Object, so it gets its own case before the convertible one,
            // and only TypeName later tells it apart.
            TypeCode = Type.GetTypeCode(type);
            switch (value)
            {
                case string text:
                    StringValue = text;
                    break;
                case DateTime date:
                    StringValue = date.ToString("O", CultureInfo.InvariantCulture);
                    break;
                case Guid guid:
                    StringValue = guid.ToString();
                    break;
                // The guard leaves convertibles that report Object to the JSON case. Example: 3.5
                // becomes "3.5" whatever the current culture.
                case IConvertible convertible when TypeCode != System.TypeCode.Object:
                    StringValue = convertible.ToString(CultureInfo.InvariantCulture);
                    break;
                default:
                    // JSON values are not deserialized on reading; DataAsObject hands back the
                    // JSON text.
                    TypeCode = System.TypeCode.Object;
                    StringValue = JsonSerializer.Serialize(value, type);
                    break;
            }
        }

        [DataMember]
        public string StringValue { get; set; }

        [DataMember]
        public string TypeName { get; set; }

        [DataMember]
        public TypeCode? TypeCode { get; set; }

        /// <summary>The value converted back to its type; objects and unknown types give the text.</summary>
        [IgnoreDataMember]
        public object DataAsObject
        {
            get
            {
                // A default-constructed instance, or one made from null, yields null.
                if (StringValue == null) return null;
                switch (TypeCode)
                {
                    case null:
                    case System.TypeCode.Empty:
                    case System.TypeCode.Object:
                    case System.TypeCode.String:
                        if (TypeName == nameof(Guid) && Guid.TryParse(StringValue, out var guid)) return guid;
                        return StringValue;
                    case System.TypeCode.DateTime:
                        // RoundtripKind keeps the Utc or Local kind written by the "O" format.
                        return DateTime.Parse(StringValue, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                    default:
                        // Example: TypeCode Int32 with "42" gives a boxed int 42, parsed with the
                        // invariant culture.
                        return Convert.ChangeType(StringValue, TypeCode.Value, CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Raw stored text, which is JSON for objects.
        /// </summary>
        public override string ToString() => StringValue;
    }
}
