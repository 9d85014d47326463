/*
 * Abstract bindable holder for lookup data a control can draw on: system code items by string key,
 * login names by user id, and user infos.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using PrismCompatibility;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;

public abstract class ControlItemSourcesBase : BindableBase
{
    public Dictionary<string, List<SysCodeItem>>? SysCodesDictionary { get; set; }

    public Dictionary<Guid, string>? LoginNames { get; set; }

    public LBUserInfos? LBUserInfos { get; set; }
}
