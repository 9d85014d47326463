using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using JetBrains.Annotations;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

/*
 * Attribute can be:
 * - serial print attribute (static print → @Attribute serial print@)
 * - master attribute (query location → @Attribute@[@Component number attribute qna from master@])
 * - meta attribute => query location → @Attribute@[@Integration @Link Number meta@])
 * - system attribute        
 */

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{

    /// <summary>
    /// <para>
    /// Attribute instruction is a string that is described as follows:
    /// [Attribute][Configurator][Attribute][Property]
    /// </para>
    /// <para>
    /// Example: (attr l=@Configurator@ Number serial print)
    /// </para>
    /// <para>
    /// Example: (attr local=false Fan type reference)
    /// </para>
    /// </summary>
    public class AttributeInstruction : LeafInstruction
    {
        /// <summary>
        /// When true, the configurator value is ignored.
        /// </summary>
        private bool _isLocal = false;

        /// <summary>
        /// If local is true, configurator value will be ignored.
        /// </summary>
        [JsonPropertyName("local")]
        [SExpressionKeyword("local")]
        public bool IsLocal
        {
            get => _isLocal;
            set => SetProperty(ref _isLocal, value);
        }

        private string _configurator;

        /// <summary>
        /// This is the configurator value. In most scenarios, this will be a variable
        /// </summary>
        [JsonPropertyName("config")]
        [SExpressionKeyword("config")]
        public string Configurator
        {
            get => _configurator;
            set => SetProperty(ref _configurator, value);
        }

        private string _attribute;

        /// <summary>
        /// This is the name of the attribute (String.Empty means entire table)
        /// </summary>
        [JsonPropertyName("attr")]
        [SExpressionKeyword("attr")]
        public string Attribute
        {
            get => _attribute;
            set => SetProperty(ref _attribute, value);
        }

        private string _property;

        /// <summary>
        /// This is the name of data property. (null or String.Empty means value and "=&lt;property&gt;" means data in specific property)
        /// </summary>
        [JsonPropertyName("prop")]
        [SExpressionKeyword("prop")]
        public string Property
        {
            get => _property;
            set => SetProperty(ref _property, value);
        }

        private OutputMode? _outputMode;

        /// <summary>
        /// This defines which mode of outputting should be done on the queried value.
        /// If no mode is selected, outputting will assume type of the same value.
        /// </summary>
        [JsonPropertyName("mod")]
        [SExpressionKeyword("mod")]
        public OutputMode? OutputMode
        {
            get => _outputMode;
            set => SetProperty(ref _outputMode, value);
        }

        private string _format;

        /// <summary>
        /// This defines format (based on .net zero based index formatting) for outputting.
        /// </summary>
        [JsonPropertyName("format")]
        [SExpressionKeyword("format")]
        public string Format
        {
            get => _format;
            set => SetProperty(ref _format, value);
        }

        private bool _downAlgorithm = false;

        /// <summary>
        /// If true reverses the order of the configurator components.
        /// </summary>
        [JsonPropertyName("down")]
        [SExpressionKeyword("down")]
        public bool DownAlgorithm
        {
            get => _downAlgorithm;
            set => SetProperty(ref _downAlgorithm, value);
        }

        [JsonPropertyName("$idx")]
        public override InstructionType Type => InstructionType.Attribute;

        /// <summary>
        /// Only the text fields that may hold variable keys are substituted; Format and OutputMode
        /// are left as they are.
        /// </summary>
        public override void ApplyVariables(IDictionary<string, string> vars)
        {
            Configurator = vars.ReplaceKeyInString(Configurator);
            Attribute = vars.ReplaceKeyInString(Attribute);
            Property = vars.ReplaceKeyInString(Property);
        }

        public override string ToString()
        {
            // This display text uses upper-case key names that differ from the serialized
            // keywords, so it is not the S-expression form written by InstructionSExpression.
            var results = IsLocal ? "(ATTR-LOCAL" : "(ATTR";
            // Attribute is always quoted, even when null or empty, since an empty name stands for
            // the whole table.
            results += " '" + Attribute + "'";
            if (!Configurator.IsNullOrEmpty()) results += " :CONF '" + Configurator + "'";
            if (!Property.IsNullOrEmpty()) results += " :PROP '" + Property + "'";
            if (OutputMode != null) results += $" :MOD '{OutputMode}'";
            if (!Format.IsNullOrEmpty()) results += " :FORMAT '" + Format + "'";
            results += ")";
            return results;
        }
    }
}
