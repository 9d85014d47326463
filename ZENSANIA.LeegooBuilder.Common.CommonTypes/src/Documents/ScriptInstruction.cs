/*
 * A leaf instruction that holds an optional Parameter string. The value is substituted through
 * ReplaceKeyInString and rendered as "(SCRIPT)" or "(SCRIPT 'param')".
 */
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
    public class ScriptInstruction : LeafInstruction
    {
        #region Properties

        private string? _parameter;
        [JsonPropertyName("p")]
        [SExpressionKeyword("p")]
        public string? Parameter
        {
            get => _parameter;
            set => SetProperty(ref _parameter, value);
        }

        [JsonPropertyName("$idx")]
        public override InstructionType Type
        {
            get { return InstructionType.Script; }
        }
        #endregion

        public override void ApplyVariables(IDictionary<string, string?> vars)
        {
            // Null-conditional, so an unset Parameter stays null and is not passed on.
            Parameter = Parameter?.ReplaceKeyInString(vars);
        }

        public override string ToString()
        {
            // Only null selects the bare form; an empty Parameter gives "(SCRIPT '')".
            return Parameter == null ? "(SCRIPT)" : $"(SCRIPT '{Parameter}')";
        }
    }
}
