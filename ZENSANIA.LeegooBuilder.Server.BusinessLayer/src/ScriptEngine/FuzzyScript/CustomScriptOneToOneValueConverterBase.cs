/*
 * A script base type that adds nothing of its own: both constructors pass straight through to
 * FuzzyScriptBase, so all behaviour comes from that base.
 */
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.FuzzyScript;

public class CustomScriptOneToOneValueConverterBase : FuzzyScriptBase
{
    public CustomScriptOneToOneValueConverterBase()
    {
    }

    /// <summary>
    /// Hands the client, scripting service and context unchanged to the base constructor.
    /// </summary>
    public CustomScriptOneToOneValueConverterBase(IClientCommunicationService client,
                                                  IScriptingService           scriptingService,
                                                  ScriptContext               scriptContext) : base(client,
        scriptingService, scriptContext)
    {
    }
}
