namespace ScriptingToolsAndUtilities.Models.CompilerMessages
{
    /// <summary>
    /// The messages of one compile and where its assembly was written.
    /// </summary>
    public class CompilerMessagesBase
    {
        public string AssemblyLocation { get; set; }

        public List<CompilerMessageBase> Messages { get; set; } = new List<CompilerMessageBase>();

        /// <summary>
        /// A new instance with only the error messages, same assembly location.
        /// </summary>
        public CompilerMessagesBase Errors()
        {
            return OfType(CompilerMessageType.Error);
        }

        /// <summary>
        /// A new instance with only the warnings, same assembly location.
        /// </summary>
        public CompilerMessagesBase Warnings()
        {
            return OfType(CompilerMessageType.Warning);
        }

        private CompilerMessagesBase OfType(CompilerMessageType type)
        {
            return new CompilerMessagesBase
            {
                AssemblyLocation = AssemblyLocation,
                Messages = (Messages ?? new List<CompilerMessageBase>()).Where(x => x != null && x.Type == type).ToList()
            };
        }

        public override string ToString()
        {
            return string.Join(Environment.NewLine, (Messages ?? new List<CompilerMessageBase>()).Select(x => x?.ToString()));
        }
    }
}
