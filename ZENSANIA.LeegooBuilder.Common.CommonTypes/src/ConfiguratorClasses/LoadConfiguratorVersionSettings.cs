/*
 * Parameters for loading a configurator version: configuration item ID, language, logic service
 * mode, load mode, and a flag (false by default) to skip showing configurator status on the
 * client.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using Constants = ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    [IsScriptRelevant]
    public class LoadConfiguratorVersionSettings
    {
        public System.Guid ConfigurationItemID { get; set; }
        public string Language { get; set; }
        public Constants.ConfiguratorLogicServiceMode LogicServiceMode { get; set; }
        public LoadConfiguratorMode LoadConfiguratorMode { get; set; }
        public bool SkipShowConfiguratorStatusOnClient { get; set; } = false;
    }
}
