using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Scripting;

/// <summary>
/// For known scripting names without script in the database.
/// </summary>
public class ScriptNotImplementedException:BusinessLayerException
{
    /// <summary>
    /// Raised for a known scripting name that has no script stored in the database.
    /// </summary>
    public ScriptNotImplementedException(string message) : base(message)
    {

    }

    /// <summary>
    /// Thrown by a script that says it does not implement its event (the default scripts of the id events).
    /// </summary>
    public ScriptNotImplementedException() : base()
    {

    }
}
