using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
    public class InstructionConverter : JsonConverter<Instruction>
    {
        /// <summary>
        /// Key under which the instruction's numeric type is stored; the Type property of the
        /// instruction classes here is written under the same name.
        /// </summary>
        public const string IndexKey = "$idx";

        /// <summary>
        /// Filled from every InstructionType value keyed by its integer. Dictionary.Add throws if
        /// two members share a number, in which case the converter cannot be constructed.
        /// </summary>
        private readonly Dictionary<int, InstructionType> _typeMap = [];

        public InstructionConverter()
        {
            foreach (var type in Enum.GetValues(typeof(InstructionType)).Cast<InstructionType>().ToList())
            {
                _typeMap.Add(type.ToInt32(), type);
            }
        }

        public override Instruction Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // The whole value is buffered, so $idx can be found wherever it sits among the
            // properties and the same document can then be handed to the concrete deserializer.
            var doc = JsonDocument.ParseValue(ref reader);
            if (!doc.RootElement.TryGetProperty(IndexKey, out var typeIndexElement) || !typeIndexElement.TryGetInt32(out var typeIndex))
            {
                throw new JsonException("Cannot not find type index or type index is not a valid number.");
            }

            if (!_typeMap.TryGetValue(typeIndex, out var targetType))
            {
                // An index outside the enum does not fail here: the raw element goes to
                // UnknownInstructionFactory instead, unlike in PredicateConverter.
                return UnknownInstructionFactory.Create(typeIndex, doc.RootElement);
            }

            // Each case deserializes its concrete class with the same options. An enum member that
            // has no case here throws ArgumentOutOfRangeException.
            return targetType switch
            {
                InstructionType.Property => JsonSerializer.Deserialize<PropertyInstruction>(doc, options),
                InstructionType.SerialPrint => JsonSerializer.Deserialize<SerialPrintInstruction>(doc, options),
                InstructionType.Longtext => JsonSerializer.Deserialize<LongtextInstruction>(doc, options),
                InstructionType.Delete => JsonSerializer.Deserialize<DeleteInstruction>(doc, options),
                InstructionType.Static => JsonSerializer.Deserialize<StaticInstruction>(doc, options),
                InstructionType.Special => JsonSerializer.Deserialize<SpecialInstruction>(doc, options),
                InstructionType.Query => JsonSerializer.Deserialize<QueryInstruction>(doc, options),
                InstructionType.Attribute => JsonSerializer.Deserialize<AttributeInstruction>(doc, options),
                InstructionType.Definition => JsonSerializer.Deserialize<DefineInstruction>(doc, options),
                InstructionType.Format => JsonSerializer.Deserialize<FormatInstruction>(doc, options),
                InstructionType.CalculationData => JsonSerializer.Deserialize<CalculationDataInstruction>(doc, options),
                InstructionType.Compound => JsonSerializer.Deserialize<CompoundInstruction>(doc, options),
                InstructionType.AOCheck => JsonSerializer.Deserialize<AOCheckInstruction>(doc, options),
                InstructionType.Script => JsonSerializer.Deserialize<ScriptInstruction>(doc, options),
                InstructionType.Bookmark => JsonSerializer.Deserialize<BookmarkInstruction>(doc, options),
                InstructionType.CrossReference => JsonSerializer.Deserialize<CrossReferenceInstruction>(doc, options),
                InstructionType.SelectComponent => JsonSerializer.Deserialize<SelectComponentInstruction>(doc, options),
                InstructionType.SelectLanguage => JsonSerializer.Deserialize<SelectLanguageInstruction>(doc, options),
                InstructionType.Template => JsonSerializer.Deserialize<TemplateInstruction>(doc, options),
                InstructionType.ForEach => JsonSerializer.Deserialize<ForEachInstruction>(doc, options),
                InstructionType.Condition => JsonSerializer.Deserialize<ConditionInstruction>(doc, options),
                InstructionType.MultiCondition => JsonSerializer.Deserialize<MultiConditionInstruction>(doc, options),
                InstructionType.TextCheck => JsonSerializer.Deserialize<TextCheckInstruction>(doc, options),
                InstructionType.HasParent => JsonSerializer.Deserialize<HasParentInstruction>(doc, options),
                InstructionType.HasChild => JsonSerializer.Deserialize<HasChildInstruction>(doc, options),
                InstructionType.Unknown => JsonSerializer.Deserialize<UnknownInstruction>(doc, options),
                _ => throw new ArgumentOutOfRangeException($"Unkown instruction {typeIndex}"),
            };
        }

        /// <summary>
        /// Passing the runtime type serializes the concrete subclass, so its own properties,
        /// including $idx, are written.
        /// </summary>
        public override void Write(Utf8JsonWriter writer, Instruction value, JsonSerializerOptions options)
        {
            // leaving this default will add extra recursion on the stack thus causing stack-overflow
            JsonSerializer.Serialize(writer, value, value.GetType(), options);
        }
    }

    public class PredicateConverter : JsonConverter<PredicateInstruction>
    {
        /// <summary>
        /// Only these five types can be read through this converter.
        /// </summary>
        private static readonly HashSet<InstructionType> PredicateTypes =
        [
            InstructionType.Condition,
            InstructionType.MultiCondition,
            InstructionType.TextCheck,
            InstructionType.HasParent,
            InstructionType.HasChild
        ];

        private readonly Dictionary<int, InstructionType> _typeMap = [];

        public PredicateConverter()
        {
            foreach (var type in PredicateTypes)
                _typeMap.Add(type.ToInt32(), type);
        }

        public override PredicateInstruction Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            var doc = JsonDocument.ParseValue(ref reader);
            // Uses the same $idx key as InstructionConverter.
            if (!doc.RootElement.TryGetProperty("$idx", out var typeIndexElement) ||
                !typeIndexElement.TryGetInt32(out var typeIndex))
                throw new JsonException("Cannot not find type index or type index is not a valid number.");

            // There is no unknown fallback: any other index, including a valid non-predicate one,
            // raises a JsonException.
            if (!_typeMap.TryGetValue(typeIndex, out var targetType))
                throw new JsonException(
                    $"Cannot deserialize instruction index {typeIndex} as {nameof(PredicateInstruction)}.");

            return targetType switch
            {
                InstructionType.Condition => JsonSerializer.Deserialize<ConditionInstruction>(doc, options),
                InstructionType.MultiCondition => JsonSerializer.Deserialize<MultiConditionInstruction>(doc, options),
                InstructionType.TextCheck => JsonSerializer.Deserialize<TextCheckInstruction>(doc, options),
                InstructionType.HasParent => JsonSerializer.Deserialize<HasParentInstruction>(doc, options),
                InstructionType.HasChild => JsonSerializer.Deserialize<HasChildInstruction>(doc, options),
                _ => throw new ArgumentOutOfRangeException($"Unkown instruction {typeIndex}")
            };
        }

        public override void Write(Utf8JsonWriter writer, PredicateInstruction value, JsonSerializerOptions options)
        {
            JsonSerializer.Serialize(writer, value, value.GetType(), options);
        }
    }

    public static class InstructionSerializer
    {
        /// <summary>
        /// WhenWritingDefault leaves out properties that hold their default. For example, an
        /// AttributeInstruction with IsLocal false and Format null is written without local and
        /// format, and reading restores them from the field initializers. IgnoreCycles writes null
        /// in place of a reference that would close a cycle, instead of throwing.
        /// </summary>
        private static readonly JsonSerializerOptions Options = new()
        {
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault,
            ReferenceHandler = ReferenceHandler.IgnoreCycles
        };

        /// <summary>
        /// Deep copy by JSON round trip: only serialized properties survive, and those left at
        /// their defaults come back from the initializers.
        /// </summary>
        public static Instruction Clone(Instruction instruction)
        {
            // encode to ignore all extra metadata
            var (_, json) = EncodeJson(instruction);
            return Decode(json).Value;
        }

        public static Result<Instruction> Decode(string input)
        {
            try
            {
                // Null, empty and whitespace input all fail the same way, without throwing.
                if (string.IsNullOrWhiteSpace(input))
                    return new Error("Cannot deserialize");

                var trimmed = input.Trim();

                // The prefix match ignores case. The text after the prefix is base64-decoded and
                // then read as JSON; text that is not valid base64 is read as JSON unchanged.
                if (trimmed.StartsWith("leegoo://", StringComparison.OrdinalIgnoreCase))
                    return DecodeJson(DecodeBase64(trimmed["leegoo://".Length..]));

                // Trimmed input is non-empty here, so its first character decides the format: a
                // quote or an open parenthesis selects the s-expression reader, and anything else
                // is taken as JSON.
                if (trimmed[0] is '\'' or '(') // s-expression
                    return InstructionSExpression.Read(trimmed);

                return DecodeJson(trimmed);
            }
            catch (Exception e)
            {
                // Any exception, including JSON or s-expression parse errors, becomes a failed
                // Result through the implicit conversion instead of propagating.
                return e;
            }
        }

        private static Result<Instruction> DecodeJson(string json)
        {
            var instruction = JsonSerializer.Deserialize<Instruction>(json, Options);
            // Deserialize returns null for the JSON literal null, which is reported as a failure.
            if (instruction == null) return new Error("Cannot deserialize");
            return instruction;
        }

        public static Result<string> EncodeJson(Instruction instruction, JsonSerializerOptions options = null)
        {
            try
            {
                if (instruction == null) return new Error<string>("NoDataProvided");

                // Caller options replace the defaults entirely, so they lose WhenWritingDefault
                // and IgnoreCycles unless they set them again.
                var str = JsonSerializer.Serialize(instruction, options ?? Options);
                // An empty or null-literal result is turned into an exception, so the catch below
                // reports it as a failed Result.
                if (global::Extensions.IsNullOrEmpty(str) || str == "null")
                    throw new System.Runtime.Serialization.SerializationException("unkown error while serializing instruction");

                return new Ok<string>(str);
            }
            catch (Exception e)
            {
                return new Error<string>(e);
            }
        }

        public static Result<string> EncodeSExpression(Instruction instruction)
        {
            try
            {
                if (instruction == null) return new Error("NoDataProvided");

                return InstructionSExpression.Write(instruction);
            }
            catch (Exception e)
            {
                return e;
            }
        }

        public static Result<Instruction> DecodeSExpression(string input)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(input))
                    return new Error("Cannot deserialize");

                // Unlike Decode, there is no prefix or first-character check: all non-blank text
                // goes to the s-expression reader.
                return InstructionSExpression.Read(input.Trim());
            }
            catch (Exception e)
            {
                return e;
            }
        }

        // this method is needed because UI stores formatted text in its internal text box and not the original string.
        public static Result<string> FormatSExpression(string text)
        {
            try
            {
                // Blank text formats to an empty string as a success, not as an error.
                if (string.IsNullOrWhiteSpace(text))
                    return "";

                // The text is parsed and then rewritten, so text that does not parse yields a
                // failed Result instead of coming back as typed.
                return InstructionSExpression.Write(InstructionSExpression.Read(text.Trim()), true);
            }
            catch (Exception e)
            {
                return e;
            }
        }

        public static string DecodeBase64(string data)
        {
            try
            {
                var bytes = Convert.FromBase64String(data);
                return System.Text.Encoding.UTF8.GetString(bytes);
            }
            catch (Exception)
            {
                return data;
            }
        }

        public static string EncodeBase64(string json)
        {
            try
            {
                return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(json));
            }
            catch (Exception)
            {
                // On failure, such as null input, the input is returned as given.
                return json;
            }
        }

        /// <summary>
        /// This method encodes instruction JSON data with the following format:
        /// <para>leegoo://[base64-encoded data]</para>
        /// </summary>
        /// <param name="instruction">The instruction to encode into shared format</param>
        /// <returns>Encoded instruction for clipboard sharing</returns>
        public static string Encode(Instruction instruction)
        {
            try
            {
                var result = EncodeJson(instruction);
                // Any failure yields an empty string rather than a Result, so callers can only
                // test for emptiness.
                if (!result.Successful) return string.Empty;
                var base64 = EncodeBase64(result.Value);
                return $@"leegoo://{base64}";
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }

    public static class InstructionEncodingExtensions
    {
        public static string Encode(this Instruction instruction)
        {
            // Null input and the empty failure string both become null.
            if (instruction == null) return null;
            var encoded = InstructionSerializer.Encode(instruction);
            return string.IsNullOrEmpty(encoded) ? null : encoded;
        }

        public static string EncodeJson(this Instruction instruction, JsonSerializerOptions options = null)
        {
            return ValueOrNull(InstructionSerializer.EncodeJson(instruction, options));
        }

        public static string EncodeSExpression(this Instruction instruction)
        {
            return ValueOrNull(InstructionSerializer.EncodeSExpression(instruction));
        }

        public static string FormatSExpression(this string text)
        {
            return text == null ? null : ValueOrNull(InstructionSerializer.FormatSExpression(text));
        }

        public static Instruction Decode(this string text)
        {
            return text == null ? null : ValueOrNull(InstructionSerializer.Decode(text));
        }

        /// <summary>
        /// Reduces a failed Result to null and drops its error detail, so failure and a successful
        /// null value look the same.
        /// </summary>
        private static T ValueOrNull<T>(Result<T> result) where T : class
        {
            return result.Successful ? result.Value : null;
        }
    }
}
