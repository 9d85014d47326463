using System.Collections.Generic;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
    /// <summary>
    /// Helpers for the values held by tree structure items.
    /// </summary>
    public static class TreeStructureItemHelper
    {
        /// <summary>
        /// True when a non-empty DoNotAccumulate list no longer holds exactly the attribute names
        /// of the influencing product groups (a null name list counts as empty).
        /// </summary>
        public static bool DoNotAccumulateHasChanged(List<string> doNotAccumulate, List<string> productGroupAttributeNames)
        {
            if (doNotAccumulate == null || doNotAccumulate.Count == 0)
            {
                return false;
            }

            var names = productGroupAttributeNames ?? new List<string>();
            return !(doNotAccumulate.All(names.Contains) && names.All(doNotAccumulate.Contains));
        }
    }
}
