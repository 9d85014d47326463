/*
 * Rights-check input for configurator items; the constructor hands the list straight to the
 * protected base constructor, which stores it in AvailableObjects unchanged.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

/// <summary>
/// TypeSafe Scripting ctx for ConfiguratorMaintenance
/// </summary>
[IsScriptRelevant]
public class CheckCustomRightsConfiguratorMaintenanceArgs : CheckCustomRightsArgs<ConfiguratorItem>
{
    public CheckCustomRightsConfiguratorMaintenanceArgs(IList<ConfiguratorItem> availableObjects) : base(availableObjects)
    {
    }
}
