/*
 * Hands canCreate and an optional errorMessage, which defaults to null, straight to
 * CanCreateReturnArgsBase.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CreateNewDocumentTemplateReturnArgs : CanCreateReturnArgsBase
{
    public CreateNewDocumentTemplateReturnArgs(bool canCreate, string errorMessage = null) : base(canCreate, errorMessage)
    {
    }
}
