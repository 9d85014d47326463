using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Scripting;

/// <summary>
/// Class for Startup Script Exceptions (via internal script zusätzliche Info über das ausgelöste Script vorehalten werden soll)
/// </summary>
public class StartupScriptException : Exception
{
    /// <summary>
    /// Scriptname, welches die Exception ausgelöst hat
    /// </summary>
    public readonly string Scriptname;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="scriptName">Scriptname mit dem die Ausnahme ausgelöst wurde <see cref="ScriptingResources.StartScriptGlobalScriptName"/></param>
    /// <param name="innerException">Ursprüngliche Exception</param>
    public StartupScriptException(string scriptName, string message, Exception innerException) : base(message, innerException)
    {
        // Scriptname is appended to every Message read; with "Timeout" and "Start" the result is
        // "Timeout at script Start".
        Scriptname = scriptName;
    }
    /// <summary>
    /// Message of Exception
    /// </summary>
    public override string Message => base.Message + " at script " + Scriptname;

}
