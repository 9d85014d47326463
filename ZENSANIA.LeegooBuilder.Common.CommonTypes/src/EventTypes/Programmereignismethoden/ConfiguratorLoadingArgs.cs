using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

/// <summary>
/// Arguments for the hook run before a configurator loads; it has no ToString, unlike the loaded
/// variant.
/// </summary>
public class ConfiguratorLoadingArgs
{
    public ConfigurationItem ConfigurationItem { get; set; }
    public bool RunningInBatchMode { get; set; } // Is true, when a automatic update process is running (no user interaction)
}
