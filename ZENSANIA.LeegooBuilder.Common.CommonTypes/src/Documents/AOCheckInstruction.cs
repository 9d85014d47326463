using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
    //(AOCHECK component IncludeSelf)

    /// <summary>
    /// AO or Accessory/Optional instruction is a way to determine whether the provided component (or IncludeSelf itself)
    /// has accessory/optional children connected to them. This is useful when making templates based on the
    /// abundance of such values, for example by rendering it differently. IncludeSelf determines whether targeted
    /// component is exempt from AO check, or whether the check should include it.
    /// </summary>
    public class AOCheckInstruction : LeafInstruction
    {
        /// <summary>
        /// By default the targeted component is treated only as the parent and is not checked
        /// itself.
        /// </summary>
        private bool _includeSelf = false;

        [JsonPropertyName("$idx")]
        public override InstructionType Type => InstructionType.AOCheck;

        /// <summary>
        /// Has no string fields, so there is nothing to substitute.
        /// </summary>
        public override void ApplyVariables(IDictionary<string, string> vars)
        {
        }

        /// <summary>
        /// This represents the (predicate) function that will be executed on specified component. For all available
        /// predicate functions, check <see cref="AOCheckTarget"/> definition.
        /// </summary>
        [JsonPropertyName("target")]
        [SExpressionKeyword("target")]
        public AOCheckTarget Target
        {
            get => _target;
            set => SetProperty(ref _target, value);
        }

        /// <summary>
        /// Determines whether the target component should be included in the AO check (component is always treated as
        /// the parent).
        /// </summary>
        [JsonPropertyName("self")]
        [SExpressionKeyword("self")]
        public bool IncludeSelf
        {
            get => _includeSelf;
            set => SetProperty(ref _includeSelf, value);
        }

        /// <summary>
        /// The default target is Component.
        /// </summary>
        private AOCheckTarget _target = AOCheckTarget.Component;

        public override string ToString()
        {
            return $"AO Check {Target}";
        }
    }
}
