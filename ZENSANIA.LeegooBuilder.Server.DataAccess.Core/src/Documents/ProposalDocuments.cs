/*
 * A typed container of ProposalDocument items whose constructors hand an optional list or sequence
 * straight to the LeegooBuilderContainer base.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    public class ProposalDocuments : LeegooBuilderContainer<ProposalDocument>
    {
        public ProposalDocuments()
        {
        }

        public ProposalDocuments(List<ProposalDocument> list) : base(list)
        {
        }

        public ProposalDocuments(IEnumerable<ProposalDocument> collection) : base(collection)
        {
        }
    }
}
