/*
 * A leaf instruction with a Data string and a PreserveSections flag. Only Data is substituted
 * through ReplaceKeyInString, and ToString prints both, each change notifying through SetProperty.
 */
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
    public class TemplateInstruction : LeafInstruction
    {
        #region Properties

        private string? _data;
        [JsonPropertyName("val")]
        [SExpressionArgument("val", 0)]
        public string? Data
        {
            get => _data;
            set => SetProperty(ref _data, value);
        }

        private bool _preserveSections;
        [JsonPropertyName("ps")]
        [SExpressionKeyword("ps")]
        public bool PreserveSections
        {
            get => _preserveSections;
            set => SetProperty(ref _preserveSections, value);
        }

        [JsonPropertyName("$idx")]
        public override InstructionType Type
        {
            get { return InstructionType.Template; }
        }
        #endregion

        public override void ApplyVariables(IDictionary<string, string?> vars)
        {
            // The flag is unaffected, and a null Data stays null.
            Data = Data?.ReplaceKeyInString(vars);
        }

        public override string ToString()
        {
            // Example: Data "cover" with PreserveSections true gives "(TEMPLATE 'cover' :PS T)";
            // with the flag false the " :PS T" part is dropped.
            var ret = "(TEMPLATE '" + Data + "'";
            if (PreserveSections)
                ret += " :PS T";
            ret += ")";
            return ret;
        }
    }
}
