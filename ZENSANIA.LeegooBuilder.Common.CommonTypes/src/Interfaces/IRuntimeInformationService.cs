/*
 * Reports the running distribution and the script variant, through a contract that extends
 * ISecureHostableService.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    public interface IRuntimeInformationService : ISecureHostableService
    {
        LeegooDistibution GetLeegooDistibution();

        ScriptVariant GetScriptVariant();
    }
}
