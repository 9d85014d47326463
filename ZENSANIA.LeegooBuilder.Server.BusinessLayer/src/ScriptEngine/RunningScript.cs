/*
 * Pairs a custom script's DTO with the script context it runs in, both freely settable.
 */
using ZENSANIA.LeegooBuilder.Business.Contracts.Structs;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;

public class RunningScript
{
    public CustomScriptDto CustomScriptDto { get; set; }
    public ScriptContextBase ScriptContext { get; set; }
}
