namespace ScriptingToolsAndUtilities.Models.CompilerMessages
{
    /// <summary>
    /// One compiler message with its position in the source (1-based row and column).
    /// </summary>
    public class CompilerMessageBase
    {
        public CompilerMessageType Type { get; set; }

        public string Code { get; set; }

        public string MessageText { get; set; }

        public int Row { get; set; }

        public int Column { get; set; }

        /// <summary>
        /// The column before any shift made for generated code, as the editor shows it.
        /// </summary>
        public int OriginalColumn { get; set; }

        /// <summary>
        /// Set for messages made by the script editor's own checks rather than by the compiler.
        /// </summary>
        public bool IsIntellisense { get; set; }

        public override string ToString()
        {
            return $"{Type} {Code} ({Row},{Column}): {MessageText}";
        }
    }
}
