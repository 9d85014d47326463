using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.ScriptingExtensions;

/// <summary>
/// Base class for Helper classes with extensions methods for scripts.
/// </summary>
[IsScriptRelevant]
public abstract class HelperBase
{
    /// <summary>
    /// The context this instance was built with.
    /// </summary>
    public ScriptContext Context { get; }
    
    /// <summary>
    /// The CustomScriptArgs this instance was built with.
    /// </summary>
    public CustomScriptArgs ScriptArgs { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="HelperBase"/> class based on context as default and args if supplied.
    /// </summary>
    /// <param name="context">The <see cref="ScriptContext"/> to attach..</param>
    /// <param name="args">The <see cref="CustomScriptArgs"/> used for script initialization if supplied..</param>
    protected HelperBase(ScriptContext context, CustomScriptArgs args = null)
    {
        // Context is never checked for null here. ScriptArgs may be null, for example when
        // DocumentsHelper is built from the constructor that takes only the context.
        Context = context;
        ScriptArgs = args;
    }
}
