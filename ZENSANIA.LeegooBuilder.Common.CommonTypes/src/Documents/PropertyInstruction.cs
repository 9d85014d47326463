/*
 * A leaf instruction that carries one string value, Data, rendered as "(PROPERTY 'value')".
 * ApplyVariables runs that value through ReplaceKeyInString and leaves null as null.
 */
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
    public class PropertyInstruction : LeafInstruction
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

        [JsonPropertyName("$idx")]
        public override InstructionType Type
        {
            get { return InstructionType.Property; }
        }
        #endregion

        /// <summary>
        /// The parameterless form leaves Data null.
        /// </summary>
        public PropertyInstruction()
        {
        }

        public PropertyInstruction(string? data)
        {
            // Goes through the notifying setter like any later assignment.
            this.Data = data;
        }

        public override void ApplyVariables(IDictionary<string, string?> vars)
        {
            Data = Data?.ReplaceKeyInString(vars);
        }

        public override string ToString()
        {
            // Data "size" gives "(PROPERTY 'size')"; null gives "(PROPERTY '')".
            return "(PROPERTY '" + this.Data + "')";
        }
    }
}
