/*
 * Gives the generic base container a concrete type for custom definition items. The three
 * constructors start it empty, from a list or from any enumerable, pass the argument straight to
 * the base and add no behaviour of their own.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    // Container of ProposalCustomDefinitionItem entities.
    public class ProposalCustomDefinitions : LeegooBuilderContainer<ProposalCustomDefinitionItem>
    {
        public ProposalCustomDefinitions()
        {
        }

        public ProposalCustomDefinitions(List<ProposalCustomDefinitionItem> list) : base(list)
        {
        }

        public ProposalCustomDefinitions(IEnumerable<ProposalCustomDefinitionItem> collection) : base(collection)
        {
        }
    }
}
