namespace ScriptingToolsAndUtilities.Models.CompilerMessages
{
    /// <summary>
    /// Kind of a compiler message; Error is 0, the default.
    /// </summary>
    public enum CompilerMessageType
    {
        Error,
        Warning
    }
}
