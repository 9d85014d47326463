/*
 * A predicate node that checks text by Target and an optional numeric TextType, with a Language
 * child instruction as its only slot. Only that child takes part in substitution, Children,
 * flattening and removal. Target and TextType are plain notifying values, and there is no ToString
 * override.
 */
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
    public class TextCheckInstruction : PredicateInstruction
    {
        #region Properties
        
        [JsonPropertyName("$idx")]
        public override InstructionType Type
        {
            get { return InstructionType.TextCheck; }
        }
        
        private TextCheckTarget _target;
        [JsonPropertyName("target")]
        [SExpressionKeyword("target")]
        public TextCheckTarget Target
        {
            get => _target;
            set => SetProperty(ref _target, value);
        }

        /// <summary>
        /// Unlike the string group on LongtextInstruction, this group is an int and ApplyVariables
        /// does not substitute it.
        /// </summary>
        private int? _textType;
        [JsonPropertyName("group")]
        [SExpressionKeyword("group")]
        public int? TextType
        {
            get => _textType;
            set => SetProperty(ref _textType, value);
        }

        private Instruction? _language;
        [JsonPropertyName("lang")]
        [SExpressionArgument("lang", 0)]
        public Instruction? Language
        {
            get => _language;
            set => SetProperty(ref _language, value);
        }

        public override void ApplyVariables(IDictionary<string, string?> vars)
        {
            Language?.ApplyVariables(vars);
        }

        [JsonIgnore][IgnoreDataMember]
        public override List<Instruction?> Children {
            get => [Language]; }

        [JsonIgnore][IgnoreDataMember]
        public override List<Instruction?> InDepth {
            // Pre-order: this node, then the Language subtree, or only this node when Language is
            // null.
            get => [this, ..Language?.InDepth ?? []]; }
        
        public override void RemoveChild(Instruction? child)
        {
            // Matches by reference only, so an equal but distinct instance stays.
            if (ReferenceEquals(Language, child)) Language = null;
        }
        #endregion
    }
}
