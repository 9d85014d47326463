/*
 * A leaf that holds literal text in Content, with an optional CustomDisplay that overrides it for
 * display only and is not serialized. Changing Content also signals CustomDisplay, since the
 * display falls back to Content when no override is set.
 */
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
    public class StaticInstruction : LeafInstruction
    {
        #region Properties

        private string? _content;
        [JsonPropertyName("val")]
        [SExpressionArgument("val", 0)]
        public string? Content
        {
            get => _content;
            // CustomDisplay reads through to Content, so its listeners must hear about this change
            // too; that notification is raised even if Content was unchanged.
            set { SetProperty(ref _content, value); OnPropertyChanged(nameof(CustomDisplay)); }
        }

        private string? _customDisplay;

        /// <summary>
        /// Setting this back to null restores the fallback to Content.
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public string? CustomDisplay { get => _customDisplay ?? Content; set => SetProperty(ref _customDisplay, value); }


        [JsonPropertyName("$idx")]
        public override InstructionType Type
        {
            get { return InstructionType.Static; }
        }
        #endregion

        public StaticInstruction()
        {
        }

        public StaticInstruction(string? content)
        {
            Content = content;
        }

        public override void ApplyVariables(IDictionary<string, string?> vars)
        {
            Content = Content?.ReplaceKeyInString(vars);
        }

        public override string ToString()
        {
            // Content "a" gives 'a'; a null Content gives ''.
            return "'" + Content + "'";
        }
    }
}
