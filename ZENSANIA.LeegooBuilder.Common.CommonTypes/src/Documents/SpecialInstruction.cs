/*
 * A leaf marker instruction made of a SpecialInstructionType and an optional Parameter string,
 * printed as "(SPECIAL type param)".
 */
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
    public class SpecialInstruction : LeafInstruction
    {
        #region Properties

        private SpecialInstructionType _specialType;
        [JsonPropertyName("mark")]
        [SExpressionKeyword("mark")]
        public SpecialInstructionType SpecialType
        {
            get => _specialType;
            set => SetProperty(ref _specialType, value);
        }
        
        private string? _parameter;
        [JsonPropertyName("arg")]
        [SExpressionKeyword("arg")]
        public string? Parameter
        {
            get => _parameter;
            set => SetProperty(ref _parameter, value);
        }

        [JsonPropertyName("$idx")]
        public override InstructionType Type
        {
            get { return InstructionType.Special; }
        }
        #endregion
        
        /// <summary>
        /// Does nothing here, so Parameter is left as it is even when vars holds a matching key.
        /// </summary>
        public override void ApplyVariables(IDictionary<string, string?> vars)
        {
        }

        public override string ToString()
        {
            // SpecialType prints as its enum text; a null or empty Parameter adds nothing, and
            // otherwise it follows after one space, unquoted.
            return $"(SPECIAL {SpecialType}" + (string.IsNullOrEmpty(Parameter) ? "" : " " + Parameter) + ")";
        }
    }
}
