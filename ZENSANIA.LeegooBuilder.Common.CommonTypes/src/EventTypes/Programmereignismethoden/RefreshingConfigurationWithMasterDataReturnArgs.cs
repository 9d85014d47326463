/*
 * Return data for the refreshing-configuration-with-master-data event. It holds four get-only
 * collections, an Ignore list and a SkipCheckingManually list each for configuration item
 * properties and for custom definition names, which a script fills.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    [IsScriptRelevant]
    public class RefreshingConfigurationWithMasterDataReturnArgs
    {
        public ConfigurationItemValueSourceProperties IgnorePropertiesList { get; }
        public CustomDefinitionValueSourceProperties CustomDefinitionIgnorePropertiesList { get; }
        public ConfigurationItemValueSourceProperties SkipCheckingManuallyList { get; }
        public CustomDefinitionValueSourceProperties CustomDefinitionSkipCheckingManuallyList { get; }

        /// <summary>
        /// All four lists are created here and have no setters, so scripts add entries through each
        /// list's Add method rather than replacing the list.
        /// </summary>
        public RefreshingConfigurationWithMasterDataReturnArgs()
        {
            IgnorePropertiesList = new ConfigurationItemValueSourceProperties();
            SkipCheckingManuallyList = new ConfigurationItemValueSourceProperties();
            CustomDefinitionIgnorePropertiesList = new CustomDefinitionValueSourceProperties();
            CustomDefinitionSkipCheckingManuallyList = new CustomDefinitionValueSourceProperties();
        }
    }
}
