using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

/// <summary>
/// Arguments for the hook run once a configurator has finished loading.
/// </summary>
public class ConfiguratorLoadedArgs
{

    /// <summary>
    /// A null item prints "n/a"; the batch flag is always printed.
    /// </summary>
    public override string ToString()
    {
        var str = ConfigurationItem == null ? "n/a" : $"{ConfigurationItem.Description} [{ConfigurationItem.Position}]";
        return $"ConfigurationItem = {str} " +
          $"RunningInBatchMode = {RunningInBatchMode}";
    }
    public ConfigurationItem ConfigurationItem { get; set; }
    public bool RunningInBatchMode { get; set; } // Is true, when a automatic update process is running (no user interaction)

}
