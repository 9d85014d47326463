using Autofac;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;

namespace ZENSANIA.LeegooBuilder.Tests.Support;

public static class TestScripts
{
    /// <summary>
    /// Gives an event's script the given source and releases it, as a customer does in the script editor.
    /// </summary>
    public static void SaveEventScript(IContainer container, ProgramEventTypes programEvent, string sourceCode)
    {
        var scripting = container.Resolve<IScriptingService>();
        var script = scripting.LoadScriptByName(programEvent.ToString(), CustomScriptType.ProgramEvent);
        script.SourceCode = sourceCode;
        scripting.ReleaseScriptVersion(scripting.SaveScript(script), "test");
    }
}
