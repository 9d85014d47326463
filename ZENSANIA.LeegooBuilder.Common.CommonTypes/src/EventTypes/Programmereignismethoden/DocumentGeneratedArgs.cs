/*
 * Holds one of two document kinds: the constructor taking the entity ProposalDocument sets
 * IsWordDocument and WordDocument, the other sets only Document; neither sets DocumentType, which
 * stays 0 until assigned.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class DocumentGeneratedArgs
{
    public bool IsWordDocument { get; set; }
    public ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalDocument WordDocument { get; set; }
    public int DocumentType { get; set; }
    public ProposalDocument Document { get; set; }

    public DocumentGeneratedArgs(ProposalDocument document)
    {
        Document = document;
    }

    public DocumentGeneratedArgs(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalDocument document)
    {
        IsWordDocument = true;
        WordDocument = document;
    }
}
