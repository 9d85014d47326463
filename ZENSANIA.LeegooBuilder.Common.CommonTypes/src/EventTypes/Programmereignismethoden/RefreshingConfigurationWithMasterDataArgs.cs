/*
 * Wraps the configuration passed to handlers before it is refreshed with master data.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

[IsScriptRelevant]
public class RefreshingConfigurationWithMasterDataArgs(
    Configuration configuration)
{
    public Configuration Configuration { get; set; } = configuration;
}
