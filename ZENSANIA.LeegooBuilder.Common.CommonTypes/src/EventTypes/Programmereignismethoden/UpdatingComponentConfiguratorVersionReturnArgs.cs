/*
 * Script answer to a configurator version update, made of DoNotAssignNewVersion,
 * DoNotAssignNewVersionsToAllConfigurators and DoNotShowVersionDialog; all three start false.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    [IsScriptRelevant]
    public class UpdatingComponentConfiguratorVersionReturnArgs
    {
        public bool DoNotAssignNewVersion { get; set; }

        public bool DoNotAssignNewVersionsToAllConfigurators { get; set; }

        public bool DoNotShowVersionDialog { get; set; }
    }
}
