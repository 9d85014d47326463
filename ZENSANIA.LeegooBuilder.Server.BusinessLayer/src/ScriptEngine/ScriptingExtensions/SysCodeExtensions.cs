/*
 * Lists the names of all data groups from SysCodesService, sorted with the default string
 * ordering; duplicates are kept, and a null result from GetDataGroups yields an empty list
 * instead.
 */
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.SystemCodes;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.ScriptingExtensions;

[IsScriptRelevant]
public static class SysCodeExtensions
{
    public static List<string> GetDataGroupNames(this SysCodesService service)
    {
        var dataGroups = service.GetDataGroups();
        if (dataGroups is not null)
            return dataGroups.Select(g => g.Name).OrderBy(g => g).ToList();

        return new List<string>();
    }
}
