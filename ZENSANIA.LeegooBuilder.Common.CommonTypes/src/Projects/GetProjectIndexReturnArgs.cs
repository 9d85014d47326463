using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Projects
{
    /// <summary>
    /// Position of the searched project in the loaded list; -1 when it is not there.
    /// </summary>
    public class GetProjectIndexReturnArgs
    {
        public int Index { get; set; }

        public List<Project> SplattedItems { get; set; }

        public Project SearchProject { get; set; }
    }
}
