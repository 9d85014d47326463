/*
 * Wraps the Element in Instance and summarizes it as its ElementID, or n/a when Instance is null.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CreateNewElementIdArgs
{
    public Element Instance { get; set; }

    public override string ToString()
    {
        var instanceStr = Instance == null ? "n/a" : Instance.ElementID;
        return $"Instance = {instanceStr}";
    }
}
