/*
 * Carries element price infos and the reference date their prices apply to.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class GetElementPricesArgs
{
    public GetElementPricesArgs()
    {
    }

    public ElementPriceInfoItems ElementPriceInfos { get; set; }
    /// <summary>
    /// Holds DateTime.MinValue if never assigned.
    /// </summary>
    public DateTime ReferenceDate { get; set; }

    public override string ToString()
    {
        return
            $"ElementPriceInfos = {ElementPriceInfos.Count}, " +
            $"ReferenceDate = {ReferenceDate}";

    }
}
