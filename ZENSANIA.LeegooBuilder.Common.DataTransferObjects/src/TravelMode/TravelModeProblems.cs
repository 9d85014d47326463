/*
 * A named list of TravelModeProblem items that adds no members to List.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.TravelMode
{
    public class TravelModeProblems : List<TravelModeProblem>
    {
    }
}
