using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class InitializeNewConfigurationItemArgs
{
    /// <inheritdoc />
    public override string ToString()
    {
        // Shows "n/a" when no source item is set; a source item only exists for items created as
        // copies.
        var sourceConfigurationName = SourceConfigurationItem == null
            ? "n/a"
            : $"{SourceConfigurationItem.Value.Description} [{SourceConfigurationItem.Value.Position}]";

        var configurationName = ConfigurationItem == null
            ? "n/a"
            : $"{ConfigurationItem.Value.Description} [{ConfigurationItem.Value.Position}]";

        return $"SourceConfigurationItem = {sourceConfigurationName}, " +
               $"ConfigurationItem = {configurationName}";
    }

    #region Properties

    /// <summary>
    /// Gets or sets the configuration item to copy from(einfügen vorbereiten, durch Kopieren).
    /// This is only valid, if new configuration was created as copy.
    /// </summary>
    /// <value>
    /// The item.
    /// </value>
    public TreeStructureItem<ConfigurationItem> SourceConfigurationItem { get; set; }

    /// <summary>
    /// Gets or sets the configuration item.
    /// </summary>
    /// <value>
    /// The item.
    /// </value>
    public TreeStructureItem<ConfigurationItem> ConfigurationItem { get; set; }

    #endregion
}
