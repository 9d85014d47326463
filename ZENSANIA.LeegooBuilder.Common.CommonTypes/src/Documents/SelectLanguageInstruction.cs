/*
 * A node that wraps a single Body together with a LanguageOptions value. Substitution, flattening
 * and removal touch only Body, and ApplyVariables leaves LanguageOptions alone. There is no
 * ToString override, so the text form is the default one.
 */
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
    public class SelectLanguageInstruction : NodeInstruction
    {
        

        [JsonPropertyName("$idx")]
        public override InstructionType Type
        {
            get { return InstructionType.SelectLanguage; }
        }

        /// <summary>
        /// Starts as an instance built with all three constructor arguments null, not as a null
        /// reference.
        /// </summary>
        private LanguageOptions _languageOptions = new(null, null, null);
        
        /// <summary>
        /// Raises Display explicitly after SetProperty, so listeners hear of it even when the new
        /// value compares equal to the old one.
        /// </summary>
        [JsonPropertyName("lang")]
        [SExpressionKeyword("lang")]
        public LanguageOptions LanguageOptions { get => _languageOptions; set { SetProperty(ref _languageOptions, value); OnPropertyChanged(nameof(Display)); }}
        


        private Instruction? _body;
        [JsonPropertyName("body")]
        [SExpressionArgument("body", 0)]
        public Instruction? Body
        {
            get => _body;
            set => SetProperty(ref _body, value);
        }

        [JsonIgnore][IgnoreDataMember]
        public override List<Instruction?> InDepth {
            get => [this, ..Body?.InDepth ?? []]; }

        [JsonIgnore][IgnoreDataMember]
        public override List<Instruction?> Children {
            get => [Body]; }

        public override void ApplyVariables(IDictionary<string, string?> vars)
        {
            Body?.ApplyVariables(vars);
        }

        public override void RemoveChild(Instruction? child)
        {
            if (ReferenceEquals(Body, child)) Body = null;
        }
    }
}
