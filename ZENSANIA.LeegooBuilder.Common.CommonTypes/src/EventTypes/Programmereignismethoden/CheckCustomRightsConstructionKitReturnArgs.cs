/*
 * Rights-check result for construction kit headers; the base stores the given sequence as
 * FilteredObjects as is, so a lazy query stays deferred until it is enumerated.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

[IsScriptRelevant]
public class CheckCustomRightsConstructionKitReturnArgs : CheckCustomRightsReturnArgs<ConstructionKitHeader>
{
    public CheckCustomRightsConstructionKitReturnArgs(IEnumerable<ConstructionKitHeader> filteredObjects) : base(
        filteredObjects)
    {
    }
}
