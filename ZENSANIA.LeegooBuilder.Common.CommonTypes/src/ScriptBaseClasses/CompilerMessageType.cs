/*
 * Compiler message kinds; Error is 0 and so the default value.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses
{
    public enum CompilerMessageType
    {
        Error,

        Warning
    }
}
