/*
 * Rights-check input for construction kit headers; the list goes unchanged to the protected base
 * constructor and ends up in AvailableObjects, null included.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

/// <summary>
/// TypeSafe Scripting ctx for ConfiguratorMaintenance
/// </summary>
[IsScriptRelevant]
public class CheckCustomRightsConstructionKitArgs : CheckCustomRightsArgs<ConstructionKitHeader>
{
    public CheckCustomRightsConstructionKitArgs(IList<ConstructionKitHeader> availableObjects) : base(availableObjects)
    {
    }
}
