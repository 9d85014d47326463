/*
 * Generic collection of change-tracked items that adds nothing to TrackableCollection except
 * constructors, each forwarding directly to the matching base constructor.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
    public class LeegooBuilderContainer<T> : TrackableCollection<T> where T : IObjectWithChangeTracker
    {
        public LeegooBuilderContainer()
        {
        }
        public LeegooBuilderContainer(List<T> list) : base(list)
        {
        }
        public LeegooBuilderContainer(IEnumerable<T> collection) : base(collection)
        {
        }
    }
}
