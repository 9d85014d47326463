using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Scripting;

/// <summary>
/// Class for Script Exceptions (via internal script zusätzliche Info über das ausgelöste Script vorehalten werden soll)
/// </summary>
public class ScriptException:Exception
{
    /// <summary>
    /// Script, welches die Exception ausgelöst hat
    /// </summary>
    public readonly CustomScriptDto? Script;
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="script">Script mit dem die Ausnahme ausgelöst wurde</param>
    /// <param name="message">Message der Exception</param>
    /// <param name="innerException">Ursprüngliche Exception</param>
    public ScriptException(CustomScriptDto? script, string message, Exception innerException):base(message, innerException)
    {
        // Script may be null, so handlers must check it before reading script details. The
        // readonly field cannot be changed after construction.
        Script = script;
    }
}
