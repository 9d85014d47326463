using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    /// <summary>
    /// A typed container for proposals that adds nothing to the base.
    /// </summary>
    public class Proposals : LeegooBuilderContainer<Proposal>
    {
        /// <summary>Proposals loaded since the last reset; the index request resets it.</summary>
        public static int LoadCount { get; set; }

        public Proposals()
        { }
        public Proposals(List<Proposal> list)
            : base(list)
        { }
        public Proposals(IEnumerable<Proposal> collection)
            : base(collection)
        { }
    }
}
