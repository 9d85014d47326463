using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

namespace ZENSANIA.LeegooBuilder.Server.Start
{
    /// <summary>
    /// What the program hosting the business layer tells it about how it runs (the host registers it, not the module):
    /// this start is the server of the desktop distribution, not virtualized and not started to debug a script.
    /// </summary>
    public class ServerRuntimeInformation : IRuntimeInformationService
    {
        public LeegooDistibution GetLeegooDistibution() => LeegooDistibution.Desktop;

        public ScriptVariant GetScriptVariant() => ScriptVariant.UnvirtualizedDesktop;
    }
}
