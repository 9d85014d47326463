/*
 * A leaf instruction that describes a text by catalogue id, language and group, with flags for
 * preserving, unformatted output and trimming. Every property notifies through SetProperty.
 * ApplyVariables rewrites only the three string properties, and ToString builds an s-expression
 * from the parts that are set.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
    public class LongtextInstruction : LeafInstruction
    {
        #region Properties

        private bool _isPreserve;
        [JsonPropertyName("preserve")]
        [SExpressionKeyword("preserve")]
        public bool IsPreserve
        {
            get => _isPreserve;
            set => SetProperty(ref _isPreserve, value);
        }

        private bool _unformatted;
        [JsonPropertyName("unformat")]
        [SExpressionKeyword("unformat")]
        public bool Unformatted
        {
            get => _unformatted;
            set => SetProperty(ref _unformatted, value);
        }

        private string? _catalogueId;
        [JsonPropertyName("id")]
        [SExpressionKeyword("id")]
        public string? CatalogueId
        {
            get => _catalogueId;
            set => SetProperty(ref _catalogueId, value);
        }

        private string? _language;
        [JsonPropertyName("lang")]
        [SExpressionKeyword("lang")]
        public string? Language
        {
            get => _language;
            set => SetProperty(ref _language, value);
        }

        private string? _textType;
        [JsonPropertyName("group")]
        [SExpressionKeyword("group")]
        public string? TextType
        {
            get => _textType;
            set => SetProperty(ref _textType, value);
        }
        
        private bool _trim;
        /// <summary>
        /// Has no JsonPropertyName, so JSON uses the serializer's default name for it; ToString and
        /// ApplyVariables ignore it.
        /// </summary>
        [SExpressionKeyword("trim")]
        public bool Trim { get => _trim; set => SetProperty(ref _trim, value); }

        [JsonPropertyName("$idx")]
        public override InstructionType Type => InstructionType.Longtext;
        #endregion

        public override void ApplyVariables(IDictionary<string, string?> vars)
        {
            // Each string goes through ReplaceKeyInString; a null value stays null, and the
            // boolean flags are not touched.
            CatalogueId = CatalogueId?.ReplaceKeyInString(vars);
            Language = Language?.ReplaceKeyInString(vars);
            TextType = TextType?.ReplaceKeyInString(vars);
        }

        public override string ToString()
        {
            // Example: IsPreserve false, CatalogueId "42", Unformatted true, Language "en" and
            // TextType empty give "(TEXT 42 :PLAIN T :LANG en)".
            var key = IsPreserve ? "PRESERVE" : "TEXT";
            var prefix = $"({key}";
            // Optional parts are left out when IsNullOrEmpty reports them blank, and TextType is
            // written under :TYPE.
            if (!CatalogueId.IsNullOrEmpty()) prefix += $" {CatalogueId}";

            if (Unformatted) prefix += " :PLAIN T";
            if (!Language.IsNullOrEmpty()) prefix += $" :LANG {Language}";
            if (!TextType.IsNullOrEmpty()) prefix += $" :TYPE {TextType}";
            prefix += $")";
            return prefix;
        }
    }
}
