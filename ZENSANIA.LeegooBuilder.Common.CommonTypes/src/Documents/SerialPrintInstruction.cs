/*
 * A leaf instruction with a Data value and an optional EntryPoint, printed as "(SERIAL 'data')";
 * EntryPoint is not part of the text.
 */
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
    public class SerialPrintInstruction : LeafInstruction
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

        private string? _entryPoint;
        [JsonPropertyName("ent")]
        [SExpressionKeyword("ent")]
        public string? EntryPoint
        {
            get => _entryPoint;
            set => SetProperty(ref _entryPoint, value);
        }

        [JsonPropertyName("$idx")]
        public override InstructionType Type
        {
            get { return InstructionType.SerialPrint; }
        }
        #endregion

        public override void ApplyVariables(IDictionary<string, string?> vars)
        {
            // Data is substituted inside the string, but EntryPoint only when its whole value is a
            // key in vars. For example, EntryPoint "main" with vars {"main": "run"} becomes "run",
            // a key mapped to null sets it to null, and no match leaves it unchanged.
            Data = Data?.ReplaceKeyInString(vars);
            if (EntryPoint != null && vars.TryGetValue(EntryPoint, out var ent))
                EntryPoint = ent;
        }

        public override string ToString()
        {
            return "(SERIAL '" + Data + "')";
        }
    }
}
