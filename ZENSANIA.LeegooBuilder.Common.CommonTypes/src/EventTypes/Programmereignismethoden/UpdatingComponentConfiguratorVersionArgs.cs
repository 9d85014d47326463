/*
 * Script-relevant arguments for updating a component's configurator version: the proposal, info on
 * the current configurator version item, and the released version number as a string.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    [IsScriptRelevant]
    public class UpdatingComponentConfiguratorVersionArgs
    {
        public Proposal Proposal { get; set; }

        public ConfiguratorVersionItemInfo CurrentConfiguratorVersionItemInfo { get; set; }

        public string ReleasedConfiguratorVersionNumber { get; set; }
    }
}
