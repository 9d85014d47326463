/*
 * Parameterless void callback type for disposing a script context.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses
{
    public delegate void DisposeScriptContextDelegate();
}
