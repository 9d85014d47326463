/*
 * Rights-check result for configurator items; the constructor passes the sequence to the protected
 * base, which stores it as FilteredObjects without copying or checks.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

[IsScriptRelevant]
public class CheckCustomRightsConfiguratorMaintenanceReturnArgs : CheckCustomRightsReturnArgs<ConfiguratorItem>
{
    public CheckCustomRightsConfiguratorMaintenanceReturnArgs(IEnumerable<ConfiguratorItem> filteredObjects) : base(filteredObjects)
    {
    }
}
