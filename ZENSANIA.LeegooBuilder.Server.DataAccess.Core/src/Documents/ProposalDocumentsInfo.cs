/*
 * A typed container for ProposalDocumentInfo entries; the constructors with arguments pass a list
 * or any sequence directly to the LeegooBuilderContainer base.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    public class ProposalDocumentsInfo : LeegooBuilderContainer<ProposalDocumentInfo>
    {
        public ProposalDocumentsInfo()
        {
        }

        public ProposalDocumentsInfo(List<ProposalDocumentInfo> list) : base(list)
        {
        }

        public ProposalDocumentsInfo(IEnumerable<ProposalDocumentInfo> collection) : base(collection)
        {
        }
    }
}
