namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    public enum ToolCommandType
    {
        /// <summary>
        /// User scripts take value 0, the default for an unset value.
        /// </summary>
        RunUserScript = 0, // only one tool for multiple user script per command tree, add a single command with useruscript type for every script
        OpenUrl,
        ShellExecute,
        Script = RunUserScript
    }
}
